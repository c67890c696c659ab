/*
 * Each case drives the example game through Game.Play, just as typed lines would. It opens one
 * scene with its static values reset, holds keys or waits a number of frames, then checks what
 * GameObject.Find still sees, the texts, colours and positions, and the game's static records.
 * Console output goes to a StringWriter so that a case can also require that nothing was printed:
 * Engine.Send prints a script's exception and goes on instead of throwing. Cases run one at a time
 * because the engine and the game keep their state in static fields.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through example/'s scenes, pressing keys frame by frame.</summary>
public class GameTests
{
    /// <summary>
    /// Filled by every Debug.Log and by every exception caught in Engine.Send, so an empty string
    /// means the case ran without either.
    /// </summary>
    StringWriter console = new StringWriter();

    // Static state lives across scenes, as in the game, so each case starts a new game in a scene.
    void Open(string scene)
    {
        System.Console.SetOut(console);
        Player.players.Clear();
        Foe.foes.Clear();
        Cursor.foe = null;
        FightSceneManager.isDialogue = FightSceneManager.isFightWon = FightSceneManager.isGameOver = false;
        FightSceneManager.dialogueJustFinished = false;
        Skills.isAnimating = false;
        // Game.Start queues Introduction, but the next line overwrites Engine.nextScene before any
        // frame runs. The one frame at the end then destroys the previous case's objects and
        // builds only the requested scene.
        Game.Start();
        SceneManager.LoadScene(scene);
        Press("1");
    }

    // The fight against the bijoutière, started from the market.
    void Fight()
    {
        // In the market a pressed Return starts the fight, and the extra frame lets the queued
        // load take effect. Cursor.foe then holds the bijoutière.
        Open("Market");
        Press("Return", "1");
    }

    static void Press(params string[] lines)
    {
        foreach (string line in lines)
            Game.Play(line);
    }

    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Find skips inactive objects and children of inactive parents, so a null here means hidden,
    /// as the menu and arrow checks use it.
    /// </summary>
    static GameObject Shown(string name) => GameObject.Find(name);
    static string Text(string name) => Shown(name).GetComponent<Text>().text;
    static float Alpha(int image) => Shown("Image " + image).GetComponent<SpriteRenderer>().color.a;
    static float X(string name) => Shown(name).transform.position.x;

    // Reads the fight dialogue with Return until it closes, then lets the closing Return pass.
    static List<string> ReadDialogue()
    {
        // The first frame lets the dialogue appear. Each Return then shows the next line until the
        // text is empty, and the last frame lets that closing Return finish before the menu is
        // checked.
        List<string> lines = new List<string>();
        Press("1");
        while (Text("Dialogue") != "")
        {
            lines.Add(Text("Dialogue"));
            Press("Return");
        }
        Press("1");
        return lines;
    }

    [Fact]
    public void IntroShowsEachLineInItsSpeakersColourCrossFadesImagesThenGoesToTheMarket()
    {
        Open("Introduction");
        List<(string, Color)> lines = new List<(string, Color)>();
        for (int line = 0; line < 16; line++)
        {
            Press("110");
            Text dialogue = Shown("Dialogue").GetComponent<Text>();
            lines.Add((dialogue.text, dialogue.color));
            if (line >= 2 && line <= 4)
            {
                Press("800");
                Assert.True(Alpha(line - 1) <= 0 && Alpha(line) >= 1);
            }
            Press("Return", "100");
        }
        Assert.Equal(16, lines.Select(l => l.Item1).Distinct().Count());
        Assert.Equal(("Mushi ...", 1f, 0f), (lines[0].Item1, lines[0].Item2.r, lines[0].Item2.b));
        Assert.Equal(("Je revins à moi.", 1f, 1f), (lines[2].Item1, lines[2].Item2.r, lines[2].Item2.b));
        Assert.Equal(("Je ne voulais pas entraver ta liberté.", 0f, 1f), (lines[15].Item1, lines[15].Item2.r, lines[15].Item2.b));
        Press("10");
        Assert.Equal("Market", Scene);
        Assert.Equal("", console.ToString());

        // Lines passed as soon as they show: the cross-fades still end on the last image alone.
        Open("Introduction");
        // Here Return comes every 204 frames (the Return frame plus 203), so each line is passed
        // as soon as it shows and fades overlap.
        Press("103");
        for (int line = 0; line < 5; line++)
            Press("Return", "203");
        Press("2500");
        // Each alpha maps to 1 when fully shown, 0 when gone and -1 when mid-fade, so only Image 4
        // may remain.
        Assert.Equal(new[] { 0, 0, 0, 1 }, Enumerable.Range(1, 4).Select(i => Alpha(i) >= 1 ? 1 : Alpha(i) <= 0 ? 0 : -1));
    }

    [Fact]
    public void MarketWalksAndStartsTheFightOrTheLevel()
    {
        Open("Market");
        Press("RightArrow 10");
        Animator animator = Shown("Player").GetComponent<Animator>();
        // Ten frames to the right move the player 0.4, which is 0.04 a frame or 2 units a second
        // at deltaTime 0.02. The camera must follow to the same x.
        Assert.Equal(0.4f, X("Player"), 3);
        Assert.Equal(0.4f, X("Main Camera"), 3);
        Assert.False(Shown("Player").GetComponent<SpriteRenderer>().flipX);
        Assert.Contains("isWalking", animator.trueFlags);
        // Five frames left bring x back to 0.2. The idle frame after them must clear isWalking
        // while the sprite stays flipped.
        Press("LeftArrow 5", "1");
        Assert.Equal(0.2f, X("Player"), 3);
        Assert.True(Shown("Player").GetComponent<SpriteRenderer>().flipX);
        Assert.DoesNotContain("isWalking", animator.trueFlags);
        Press("Return", "1");
        Assert.Equal(("Fight", "bijoutière"), (Scene, Cursor.foe.foeName));
        Open("Market");
        Press("K", "1");
        Assert.Equal("SimpleHeights", Scene);
    }

    [Fact]
    public void FSwitchesFromTheMarketToTheBijoutieresFightAndBack()
    {
        Open("Market");
        Press("F", "1");
        // F goes straight to the bijoutière's fight, with her sprite set on Foe and her hp shown
        // as 40.
        Assert.Equal(("Fight", "bijoutière", "40"), (Scene, Shown("Foe").GetComponent<SpriteRenderer>().sprite.name, Text("Foe hp")));
        Press("F", "1");
        Press("10");
        Assert.Equal("Market", Scene);
        Assert.Equal("", console.ToString());
    }

    [Fact]
    public void FightMenuPicksAndScrollsTheDropdownThenGoesBack()
    {
        Fight();
        float attack = X("Cursor");
        Press("RightArrow");
        // One RightArrow moves the cursor 1.79, the distance from Attack at -1 to Items at 0.79.
        Assert.Equal(attack + 1.79f, X("Cursor"), 3);
        Press("LeftArrow", "Return", "1");
        Assert.Null(Shown("Fight menu"));
        Assert.Equal(new[] { "Seduction", "Bondage", "Swarm of Hoplia Coerulea" }, new[] { Text("Entry 1"), Text("Entry 2"), Text("Entry 3") });
        // The dropdown shows three of four skills: on the first page only the down arrow shows.
        // Three DownArrows scroll the window by one and leave only the up arrow.
        Assert.Equal((false, true), (Shown("Up arrow") != null, Shown("Down arrow") != null));
        Press("DownArrow", "DownArrow", "DownArrow");
        Assert.Equal(new[] { "Bondage", "Swarm of Hoplia Coerulea", "Belittling" }, new[] { Text("Entry 1"), Text("Entry 2"), Text("Entry 3") });
        Assert.Equal((true, false), (Shown("Up arrow") != null, Shown("Down arrow") != null));
        Press("Backspace");
        Assert.Equal((true, false), (Shown("Fight menu") != null, Shown("Dropdown menu") != null));
    }

    [Fact]
    public void RoundPlaysBothChoicesThenTheFoeAnswersAndMushiChoosesAgain()
    {
        Fight();
        Press("Return", "Return");
        Assert.Equal("Kabuto", Text("Player name"));
        // After Mushi's choice and Kabuto's second skill, the foe's hp must read 22 and its attack
        // 3 before the foe's turn.
        Press("Return", "DownArrow", "Return", "3");
        Assert.Equal(("22", 3), (Text("Foe hp"), Cursor.foe.attack));
        List<string> lines = ReadDialogue();
        Assert.StartsWith("Bijoutière : utilise", lines[0]);
        Assert.True(lines.Count == 2 || lines.Count == 4);
        int mushi = Player.players["Mushi"].hp, kabuto = Player.players["Kabuto"].hp;
        // The foe hits one player: Mushi drops to 95 or Kabuto to 93. The fixed random seed makes
        // each run repeat, but the test accepts either.
        Assert.Contains((mushi, kabuto), new[] { (95, 100), (100, 93) });
        Assert.Equal((mushi.ToString(), kabuto.ToString()), (Text("Mushi hp"), Text("Kabuto hp")));
        Assert.Equal(("Mushi", true), (Text("Player name"), Shown("Fight menu") != null));
    }

    [Fact]
    public void SeductionTwiceIsRefusedWithADialogue()
    {
        Fight();
        Press("Return", "Return", "Return", "Return", "3");
        ReadDialogue();
        Press("Return", "Return");
        // Choosing Seduction again yields exactly one refusal line and leaves Mushi in the
        // dropdown.
        Assert.Equal(new List<string> { "Cet ennemi est déjà séduit" }, ReadDialogue());
        Assert.Equal(("Mushi", true), (Text("Player name"), Shown("Dropdown menu") != null));
    }

    [Fact]
    public void SwarmPlaysItsAnimationAndTheRoundWaitsForIt()
    {
        Fight();
        Press("Return", "DownArrow", "DownArrow", "Return", "Return", "Return", "1");
        // The name is the Resources prefab's name plus "(Clone)", as Object.Instantiate builds it.
        // The prefab animates through the numbered sprites beside its PNG.
        SpriteRenderer swarm = Shown("Swarm of Hoplia Coerulea_0(Clone)").GetComponent<SpriteRenderer>();
        Press("45");
        // The foe's hp stays 40 while the animation plays. Two frames later the clone is gone and
        // hp reads 28.
        Assert.Equal(("Swarm of Hoplia Coerulea_47", "40"), (swarm.sprite.name, Text("Foe hp")));
        Press("2");
        Assert.Null(Shown("Swarm of Hoplia Coerulea_0(Clone)"));
        Assert.Equal("28", Text("Foe hp"));
    }

    [Fact]
    public void MushiUsesItem1()
    {
        Fight();
        Press("RightArrow", "Return", "Return", "Return", "Return", "3");
        // Some line printed during this round must be exactly "a" after trimming.
        Assert.Contains("a", console.ToString().Split('\n').Select(l => l.Trim()));
    }

    [Fact]
    public void KabutosItemsOpenEmptyIgnoreReturnAndBackspaceReturnsToTheMenu()
    {
        Fight();
        Press("Return", "Return", "RightArrow", "Return", "1");
        // Kabuto's item list opens with all three entries blank, and Return on it must neither
        // change the menu nor print anything.
        Assert.Equal(new[] { "", "", "" }, new[] { Text("Entry 1"), Text("Entry 2"), Text("Entry 3") });
        Press("Return", "Backspace");
        Assert.Equal(("Kabuto", true, false), (Text("Player name"), Shown("Fight menu") != null, Shown("Dropdown menu") != null));
        Assert.Equal("", console.ToString());
    }

    [Fact]
    public void WonFightSaysTheEndLinesThenGoesBackToTheMarketWithTheFoeHealed()
    {
        Fight();
        // Lowering the foe's hp to 10 lets this round end the fight. After the end lines, the
        // market's record of her must be back at 40.
        Cursor.foe.hp = 10;
        Press("Return", "DownArrow", "Return", "Return", "DownArrow", "Return", "3");
        Assert.Equal(new List<string> { "test1", "test2", "test3" }, ReadDialogue());
        Press("1");
        Assert.Equal(("Market", 40), (Scene, Foe.foes["bijoutière"].hp));
    }

    [Fact]
    public void GameOverFadesThenShowsTheCanvas()
    {
        Fight();
        // With both players at 0 hp, the interface is gone after 55 frames but the canvas is not
        // yet shown. It appears once the background has faded to full black.
        Player.players["Mushi"].hp = Player.players["Kabuto"].hp = 0;
        Press("55");
        Assert.Null(Shown("Fight menu"));
        Assert.Null(Shown("Game over canvas"));
        Press("300");
        Assert.Equal(1f, Shown("Game over background").GetComponent<SpriteRenderer>().color.a);
        Assert.Null(Shown("Foe"));
        Assert.Equal("Game over", Text("Game over canvas"));
    }

    [Fact]
    public void SimpleHeightsFlashesWithTheMusicAndJumpsOnlyFromThePlatform()
    {
        Open("SimpleHeights");
        Press("10", "UpArrow", "1");
        Animator animator = Shown("Player").GetComponent<Animator>();
        Assert.Equal(new[] { "isJumping", "isMovingUp" }, animator.trueFlags.OrderBy(f => f));
        Press("UpArrow 24");
        // After 24 frames holding UpArrow the player is near the top of the jump, with vertical
        // speed between -1 and 1.
        Assert.InRange(Shown("Player").GetComponent<Rigidbody2D>().velocity.y, -1f, 1f);
        Press("60");
        // The player must land back at y 0, where the 1 by 1 box's bottom meets the platform's top
        // at -0.5.
        Assert.Equal(0f, Shown("Player").transform.position.y, 3);
        Assert.Empty(animator.trueFlags);
        int frames = 96;
        // Frames are counted until the lightning first shows, up to 700, and the music's play
        // position must then be about 12.7 seconds.
        for (; Shown("Lightning") == null && frames < 700; frames++)
            Press("1");
        Assert.Equal(12.7f, Shown("AudioManager").GetComponent<AudioSource>().time, 1);
        string flashes = string.Concat(Enumerable.Range(0, 20).Select(_ => { Press("1"); return Shown("Lightning") == null ? "." : "*"; }));
        // Over the next 20 frames the lightning must show in two separate runs, that is, two
        // flashes.
        Assert.Equal(2, flashes.Split('.', System.StringSplitOptions.RemoveEmptyEntries).Length);
    }
}
