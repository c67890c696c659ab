/*
 * Runs the fight scene's flow each frame, sharing static state with Cursor: dialogue queue and
 * flags, game-over and fight-won flags. While dialogue is active it shows one queued line per
 * validate press, then restores the right menu. When every player's hp is 0 it fades to the
 * game-over canvas. When the foe's hp reaches 0 it plays the foe's end-fight dialogue and then
 * leaves for the market scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightSceneManager : MonoBehaviour
{
    public GameObject fightMenu, dropdownMenu, playerName;
    /// <summary>
    /// These statics are set in Start and read by Cursor and changeFoeSprite, so Start must run
    /// before they are used.
    /// </summary>
    public static SpriteRenderer foeSprite;
    public static Text dialogue;
    public static Queue<string> dialogueTexts;
    public static bool isDialogue;
    /// <summary>
    /// True for 0.02 seconds after a dialogue closes. Cursor skips its input in that window so the
    /// Return that closed the dialogue isn't also taken as a menu choice.
    /// </summary>
    public static bool dialogueJustFinished;
    public static bool isGameOver;
    public static bool isFightWon;
    public SpriteRenderer GameOverBackground;
    public GameObject[] earaseOnGameOver;
    public GameObject[] earaseOnGameOverInterface;
    public GameObject gameOverCanevas;
    // Start is called before the first frame update
    private void Start()
    {
        foeSprite = GameObject.Find("Foe").GetComponent<SpriteRenderer>();
        // Must follow the foeSprite assignment above, and Cursor.foe must already be set.
        changeFoeSprite();
        dialogue = GameObject.Find("Dialogue").GetComponent<Text>();
        dialogueTexts = new Queue<string>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Once the game is over nothing here runs again, so the GameOver coroutine is started only
        // once.
        if (!isGameOver)
        {
            if (isDialogue)
            {
                playerName.SetActive(false);
                Dialogue();
            }

            CheckGameOver();

            if (!isFightWon)
            {
                CheckFightWon();
            }
            else
            {
                // Leaving waits until the victory dialogue has been read through.
                if(!isDialogue)
                    EndOfFight();
            }
        }
    }

    private void CheckGameOver()
    {
        // Starts true and is cleared by any living player, so it stays true only if every player's
        // hp is 0 or below. Negative hp is clamped to 0 for display.
        isGameOver = true;

        foreach (KeyValuePair<string, Player> playerStats in Player.players)
        {
            if (playerStats.Value.hp > 0)
            {
                isGameOver = false;
            }
            else
            {
                playerStats.Value.hp = 0;
            }
        }

        if (isGameOver) { StartCoroutine(GameOver()); }
    }

    private void CheckFightWon()
    {
        if (Cursor.foe.hp <= 0)
        {
            Cursor.foe.hp = 0;
            isFightWon = true;
            // Uses the foe's name as the method prefix, e.g. a foe named bijoutière loads
            // bijoutièreEndFight.
            dialogueTexts = Dialogues.GetDialogue(Cursor.foe.foeName, "EndFight");
            isDialogue = true;
        }
    }

    private IEnumerator GameOver()
    {
        isGameOver = true;

        yield return new WaitForSeconds(1);

        EraseInterface();

        // Adds 0.01 alpha every 0.03 seconds, about 100 steps or 3 seconds from transparent.
        while (GameOverBackground.color.a < 1)
        {
            Color temp = GameOverBackground.color;
            temp.a += 0.01f;
            GameOverBackground.color = temp;
            yield return new WaitForSeconds(0.03f);
        }
            // Float steps can end just past or short of 1, so alpha is pinned to exactly 1.
            GameOverBackground.color = new Color(GameOverBackground.color.r, GameOverBackground.color.g, GameOverBackground.color.b, 1);

        EraseScene();
        EraseInterface();
        DisplayGameOverCanevas();
    }

    public void EraseScene()
    {
        foreach(GameObject g in earaseOnGameOver)
        {
            g.SetActive(false);
        }
    }

    public void EraseInterface()
    {
        foreach (GameObject g in earaseOnGameOverInterface)
        {
            g.SetActive(false);
        }
    }

    public void DisplayGameOverCanevas()
    {
        gameOverCanevas.SetActive(true);
    }

    public void ShowDropdown()
    {
        playerName.SetActive(true);
        fightMenu.SetActive(false);
        dropdownMenu.SetActive(true);
    }

    public void backToFightMenu()
    {
        playerName.SetActive(true);
        dropdownMenu.SetActive(false);
        fightMenu.SetActive(true);
    }

    public static void changeFoeSprite()
    {
        string foeName = Cursor.foe.foeName;
        // Loads from a Resources folder path built from the foe's name; a missing sprite leaves
        // Load returning null.
        Sprite foeSprite = Resources.Load<Sprite>("Sprites/Foe/" + foeName);
        FightSceneManager.foeSprite.sprite = foeSprite;
    }

    private void Dialogue()
    {
        if (dialogueTexts.Count == 0)
        {
            if (Input.GetKeyDown(Controls.validate))
            {
                dialogue.text = "";

                // After the dialogue, a player who was in a dropdown goes back to it; otherwise
                // the main menu returns.
                if (Cursor.state == Cursor.State.ATTACK || Cursor.state == Cursor.State.ITEMS)
                    ShowDropdown();
                else
                    backToFightMenu();

                isDialogue = false;
                StartCoroutine("EndDialogue");
                return;
            }
        }
        else
        {
            // Empty text means the dialogue has just started, so the first line shows without a
            // key press and the menus are hidden.
            if (dialogue.text == "")
            {
                fightMenu.SetActive(false);
                dropdownMenu.SetActive(false);
                message();
            }
            else if (Input.GetKeyDown(Controls.validate))
            {
                message();
            }
        }
    }

    IEnumerator EndDialogue()
    {
        dialogueJustFinished = true;
        yield return new WaitForSeconds(0.02f);
        dialogueJustFinished = false;
    }

    public void message()
    {
        // Only called while the queue is non-empty, so Dequeue never sees an empty queue here.
        string text = dialogueTexts.Dequeue();
        dialogue.text = text;
    }
    
    public void AnimationScene()
    {
        fightMenu.SetActive(false);
        dropdownMenu.SetActive(false);
    }

    private void EndOfFight()
    {
        // Resets the foe and the won flag because both are static and would otherwise carry into
        // later fights.
        Cursor.foe.hp = 40;
        isFightWon = false;
        SceneChanger.Market();
    }
}
