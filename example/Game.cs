/*
 * Stands in for the Unity editor's scenes and the player (see README.md): builds each scene that the
 * scripts load by name, with the objects that they find or hold, wired as the inspector would, and
 * runs the frames from typed lines. A line names the keys to hold and how many frames to run
 * ("RightArrow 30"; 1 frame if no number). After each line the screen is printed.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps no state of its own: each builder's objects go into Engine.objects as they are made, and a
/// builder runs only when the engine loads its scene at the start of a frame.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Start();
        // LoadScene only queues the scene, so this frame builds it and runs the scripts' Awake and
        // Start before the first screen is printed.
        Play("1");
        Console.Write(Screen());
        string line;
        // ReadLine gives null at the end of input, which ends the game.
        while ((line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.Write(Screen());
        }
    }

    public static void Start()
    {
        // Engine.Frame looks a loaded name up in this dictionary, so a scene that is not
        // registered here throws KeyNotFoundException out of Engine.Run.
        Engine.scenes["Introduction"] = Introduction;
        Engine.scenes["Market"] = Market;
        Engine.scenes["Fight"] = Fight;
        Engine.scenes["SimpleHeights"] = SimpleHeights;
        SceneManager.LoadScene("Introduction");
    }

    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "RightArrow 30" gives 30 frames, while "Return" or an empty line gives 1. A bare "30"
        // runs 30 frames with no key, and a negative count runs none.
        int frames = words.Length > 0 && int.TryParse(words[^1], out int count) ? count : 1;
        // Enum.TryParse also takes numbers, so the frame count is left out first.
        Engine.Run(words.Where(w => !int.TryParse(w, out _) && Enum.TryParse(w, out KeyCode _)).Select(Enum.Parse<KeyCode>), frames);
    }

    /// <summary>The scene's name, then each active object with what a player sees of it.</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + "\n");
        // Objects are listed in the order they were made. Inactive ones, and children of an
        // inactive parent, are left out.
        foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            screen.Append(g.name + " " + g.transform.position);
            Text text = g.GetComponent<Text>();
            if (text != null)
                screen.Append($" \"{text.text}\" {Colour(text.color)}");
            SpriteRenderer renderer = g.GetComponent<SpriteRenderer>();
            if (renderer != null)
                screen.Append(" sprite " + (renderer.sprite ? renderer.sprite.name : "none") + " " + Colour(renderer.color) + (renderer.flipX ? " flipped" : ""));
            Animator animator = g.GetComponent<Animator>();
            if (animator != null)
                screen.Append(string.Concat(animator.trueFlags.Select(flag => " " + flag)));
            screen.AppendLine();
        }
        return screen.ToString();
    }

    /// <summary>
    /// "0.##" drops trailing zeros: (1, 1, 1, 0) prints rgba(1, 1, 1, 0), and 0.333 prints 0.33.
    /// </summary>
    static string Colour(Color c) => FormattableString.Invariant($"rgba({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})");

    /// <summary>
    /// The position is set before parenting, and the parent setter keeps the world position, so x
    /// and y are world coordinates. The Up arrow at (0.5, -2.9) under the dropdown at (0, -3) is
    /// stored as (0.5, 0.1).
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        if (parent != null)
            g.transform.parent = parent.transform;
        return g;
    }

    static Text Label(string name, string text, float x, float y, GameObject parent = null)
    {
        Text label = Make(name, x, y, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Introduction()
    {
        Introduction intro = Make("Introduction").AddComponent<Introduction>();
        intro.images = Enumerable.Range(1, 4).Select(i => Make("Image " + i).AddComponent<SpriteRenderer>()).ToArray();
        // Images 2 to 4 start transparent, so only Image 1 shows when the introduction opens.
        for (int i = 1; i < 4; i++)
            intro.images[i].color = new Color(1, 1, 1, 0);
        intro.dialogueText = Label("Dialogue", "", 0, -3);
    }

    static void Market()
    {
        Make("PlayerManager").AddComponent<PlayerManager>();
        Make("FoeManager").AddComponent<FoeManager>();
        GameObject bijoutiere = Make("bijoutière", 3, 1);
        // Resources.Load gives null when no such PNG exists, and the screen then prints "sprite
        // none".
        bijoutiere.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Foe/bijoutière");
        GameObject player = Make("Player");
        // No gravity, for walking seen from above. With no Collider2D, the player is never landed
        // on any box.
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<MovementsVueDeDessus>();
        player.AddComponent<Interactions>().foe = bijoutiere;
        Make("Main Camera").AddComponent<FollowPlayer>().player = player;
        Make("SceneChanger").AddComponent<SceneChanger>();
    }

    static void Fight()
    {
        Make("PlayerManager").AddComponent<PlayerManager>();
        Make("FoeManager").AddComponent<FoeManager>();
        GameObject foe = Make("Foe", 2, 1);
        foe.AddComponent<SpriteRenderer>();
        Text dialogue = Label("Dialogue", "", 0, -2.5f);
        GameObject menu = Make("Fight menu", 0, -3);
        Label("Attack", "Attack", -1, -3, menu);
        // Items sits 1.79 to the right of Attack, the step the cursor takes between them. The
        // cursor starts at -1.2, just left of Attack.
        Label("Items", "Items", 0.79f, -3, menu);
        GameObject dropdown = Make("Dropdown menu", 0, -3);
        // The three entries stack down from -3 in steps of 0.2.
        Text[] entries = Enumerable.Range(0, 3).Select(i => Label("Entry " + (i + 1), "", -1, -3 - 0.2f * i, dropdown)).ToArray();
        GameObject[] arrows = { Make("Up arrow", 0.5f, -2.9f, dropdown), Make("Down arrow", 0.5f, -3.5f, dropdown) };
        // The dropdown is hidden only after its children exist. They then count as inactive too,
        // so Find skips them and their scripts get no messages.
        dropdown.SetActive(false);
        Text playerName = Label("Player name", "", -3, -2);
        Text foeHp = Label("Foe hp", "", 2, 2);
        // Mushi's label comes first, then Kabuto's, and Cursor receives them in that order.
        Text[] playersHp = { Label("Mushi hp", "", -3, 2), Label("Kabuto hp", "", -3, 1.5f) };
        Make("SkillAnimator").AddComponent<SkillAnimator>();
        SpriteRenderer background = Make("Game over background").AddComponent<SpriteRenderer>();
        // The background starts fully transparent, and the game-over fade raises its alpha to 1.
        background.color = new Color(0, 0, 0, 0);
        Text canvas = Label("Game over canvas", "Game over", 0, 0);
        canvas.gameObject.SetActive(false);
        GameObject cursor = Make("Cursor", -1.2f, -3);
        FightSceneManager manager = Make("FightSceneManager").AddComponent<FightSceneManager>();
        manager.fightMenu = menu;
        manager.dropdownMenu = dropdown;
        manager.playerName = playerName.gameObject;
        manager.GameOverBackground = background;
        manager.earaseOnGameOver = new[] { foe };
        manager.earaseOnGameOverInterface = new[] { menu, dropdown, playerName.gameObject, dialogue.gameObject, foeHp.gameObject, playersHp[0].gameObject, playersHp[1].gameObject, cursor };
        manager.gameOverCanevas = canvas.gameObject;
        Cursor script = cursor.AddComponent<Cursor>();
        script.fightSceneManager = manager;
        script.dropDownTexts = entries;
        script.dropDownArrows = arrows;
        script.playerName = playerName;
        script.dialogue = dialogue.gameObject;
        script.foeHp = foeHp;
        script.playersHp = playersHp;
        Make("SceneChanger").AddComponent<SceneChanger>();
    }

    static void SimpleHeights()
    {
        GameObject platform = Make("Platform", 0, -1);
        // This is layer 8, the first user layer in the LayerMask here.
        platform.layer = LayerMask.NameToLayer("Platform");
        // A 20 by 1 box at y -1 has its top at -0.5.
        platform.AddComponent<Collider2D>().size = new Vector3(20, 1, 0);
        GameObject player = Make("Player");
        player.AddComponent<Rigidbody2D>();
        // The default 1 by 1 box puts the player's bottom at -0.5 while it stands at y 0, on the
        // platform's top.
        player.AddComponent<Collider2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        // GroundCheck sits 0.5 below the player's centre. Boxes under one root never meet, so its
        // trigger touches the platform and never the player's own box.
        GameObject feet = Make("GroundCheck", 0, -0.5f, player);
        Collider2D box = feet.AddComponent<Collider2D>();
        box.isTrigger = true;
        box.size = new Vector3(0.8f, 0.1f, 0);
        feet.AddComponent<GroundCheck>();
        player.AddComponent<Movements>().groundCheck = feet;
        Make("Main Camera").AddComponent<FollowPlayer>().player = player;
        GameObject lightning = Make("Lightning");
        lightning.AddComponent<SpriteRenderer>();
        lightning.SetActive(false);
        AudioManager audioManager = Make("AudioManager").AddComponent<AudioManager>();
        // A blank clip, long enough for every lightning time.
        AudioClip clip = AudioClip.Create("Simple Heights", 44100 * 170, 1, 44100, false);
        audioManager.sounds = new[] { new Sound { name = "Simple Heights", clip = clip, volume = 1, pitch = 1 } };
        SImpleHeights level = Make("SImpleHeights").AddComponent<SImpleHeights>();
        level.lightning = lightning;
        level.audioManager = audioManager;
    }
}
