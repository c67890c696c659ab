/*
 * Drives the fight menu from the keyboard. Left and right pick Attack or Items, and validate opens
 * a three-slot scrolling dropdown. Each living player's choice is queued, and when everyone has
 * chosen, UseAttacks plays the actions one by one, waiting on Skills.isAnimating. The foe then
 * uses a random skill and control returns to the first living player. The cursor reads
 * FightSceneManager's static flags to park itself during dialogue and animation, and to ignore
 * input right after a dialogue or after victory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cursor : MonoBehaviour
{
    public FightSceneManager fightSceneManager;
    public static State state;
    public static GameObject options;
    public static string position;
    /// <summary>
    /// Cursor locations by name; Update reads positions[position], so every value given to position
    /// must be a key here.
    /// </summary>
    Dictionary<string, Vector3> positions = new Dictionary<string, Vector3>();

    string[] dropDownContent;
    /// <summary>
    /// Index of the selected entry in the whole dropDownContent list, not in the three visible
    /// slots.
    /// </summary>
    int dropDownIndex = 0;
    public Text[] dropDownTexts;
    public GameObject[] dropDownArrows;

    public Text playerName;
    int playerIndex = 0;

    public static Foe foe;

    public enum State
    {
        MENU,
        ATTACK,
        ITEMS
    }

    /// <summary>
    /// Each entry holds whether it is a skill (true) or an item, the entry's name and the acting
    /// player.
    /// </summary>
    Queue<(bool,string,Player)> selectedActions;
    public GameObject dialogue;

    public Text foeHp;
    public Text[] playersHp;

    // Start is called before the first frame update
    void Start()
    {
        position = "Attack";
        // Player.players and Player.playerOrder must be filled before this Start runs.
        playerName.text = Player.players[Player.playerOrder[playerIndex]].playerName;
        state = State.MENU;

        float presetX = transform.position.x;
        float presetY = transform.position.y;

        positions.Add("Attack", new Vector3(presetX, presetY, -2));
        positions.Add("Items", new Vector3(presetX + 1.79f, presetY, -2));

        positions.Add("Dropdown1", new Vector3(presetX, presetY, -2));
        // The three dropdown slots sit 0.2 units apart below the starting point.
        positions.Add("Dropdown2", new Vector3(presetX, presetY - 0.2f, -2));
        positions.Add("Dropdown3", new Vector3(presetX, presetY - 0.4f, -2));

        positions.Add("Dialogue", new Vector3(1.355f, -0.7f, -2));

        selectedActions = new Queue<(bool, string,Player)>();
    }

    // Update is called once per frame
    void Update()
    {
        if (FightSceneManager.isDialogue || Skills.isAnimating)
            transform.position = positions["Dialogue"];
        else
        {
            if(!FightSceneManager.dialogueJustFinished && !FightSceneManager.isFightWon)
            {
                if (state == State.MENU)
                    Menu();
                else if (state == State.ATTACK || state == State.ITEMS)
                    Dropdown();

                // Reapplied every frame so the cursor comes back from the dialogue position once
                // dialogue ends.
                transform.position = positions[position];
            }
            
        }
        
        updateHp();
    }

    private void Menu()
    {
        if (Input.GetKeyDown(Controls.right))
        {
            position = "Items";
            transform.position = positions[position];
        }
        if (Input.GetKeyDown(Controls.left))
        {
            position = "Attack";
            transform.position = positions[position];
        }

        if (Input.GetKeyDown(Controls.validate))
        {
            if (position == "Attack")
            {
                dropDownContent = Skills.skills[playerName.text];
                state = State.ATTACK;
            }
            else if(position == "Items")
            {
                dropDownContent = Items.items[playerName.text];
                state = State.ITEMS;
            }

            // Fills the three visible slots from the top of the list and blanks any slot without
            // an entry.
            if (dropDownContent.Length != 0)
                dropDownTexts[0].text = dropDownContent[0];
            else
                dropDownTexts[0].text = "";
            if (dropDownContent.Length > 1)
                dropDownTexts[1].text = dropDownContent[1];
            else
                dropDownTexts[1].text = "";
            if (dropDownContent.Length > 2)
                dropDownTexts[2].text = dropDownContent[2];
            else
                dropDownTexts[2].text = "";
            dropDownIndex = 0;

            fightSceneManager.ShowDropdown();
            position = "Dropdown1";
            transform.position = positions[position];
        }
    }

    private void Dropdown()
    {
        if (Input.GetKeyDown(Controls.up) && dropDownIndex > 0)
        {
            dropDownIndex--;
            if (position == "Dropdown1")
            {
                // Already in the top slot, so the visible window scrolls up one and the cursor
                // stays put.
                dropDownTexts[0].text = dropDownContent[dropDownIndex];
                dropDownTexts[1].text = dropDownContent[dropDownIndex + 1];
                dropDownTexts[2].text = dropDownContent[dropDownIndex + 2];
            }
            else
            {
                // The slot number is the last digit of the position name: Dropdown2 gives '2' -
                // '0' = 2, so moving up gives Dropdown1.
                position = "Dropdown" + (position[position.Length - 1] - '0' - 1).ToString();
                transform.position = positions[position];
            }
        }

        if (Input.GetKeyDown(Controls.down) && dropDownIndex < dropDownContent.Length - 1)
        {
            dropDownIndex++;
            if (position == "Dropdown3")
            {
                dropDownTexts[0].text = dropDownContent[dropDownIndex - 2];
                dropDownTexts[1].text = dropDownContent[dropDownIndex - 1];
                dropDownTexts[2].text = dropDownContent[dropDownIndex];
            }
            else
            {
                position = "Dropdown" + (position[position.Length - 1] - '0' + 1).ToString();
                transform.position = positions[position];
            }
        }

        // The window's top entry is dropDownIndex minus (slot - 1). For example, index 3 in slot 3
        // gives top 1, so the up arrow shows. With 5 entries, 1 < 5 - 3 and the down arrow shows
        // as well.
        if (dropDownIndex - (position[position.Length - 1] - '0' - 1) > 0)
        {
            dropDownArrows[0].SetActive(true);
        }
        else
        {
            dropDownArrows[0].SetActive(false);
        }

        if (dropDownIndex - (position[position.Length - 1] - '0' - 1) < dropDownContent.Length - 3)
        {
            dropDownArrows[1].SetActive(true);
        }
        else
        {
            dropDownArrows[1].SetActive(false);
        }

        if (Input.GetKeyDown(Controls.validate) && dropDownContent.Length > 0)
        {
            bool ok = false;
            // Attacks must pass Skills.Check against the foe and the current player; items use
            // Items.Check.
            if (state==State.ATTACK && Skills.Check(dropDownContent[dropDownIndex], foe, Player.players[Player.playerOrder[playerIndex]]))
            {
                ok = true;
                selectedActions.Enqueue((true,dropDownContent[dropDownIndex],Player.players[Player.playerOrder[playerIndex]]));
            }
            if (state == State.ITEMS && Items.Check(dropDownContent[dropDownIndex]))
            {
                ok = true;
                selectedActions.Enqueue((false, dropDownContent[dropDownIndex], Player.players[Player.playerOrder[playerIndex]]));
            }

            if (ok)
            {
                playerIndex++;

                // Skips players with hp 0 or below, so dead players are never asked to choose.
                while (playerIndex < Player.players.Count)
                {
                    if (Player.players[Player.playerOrder[playerIndex]].hp <= 0)
                    {
                        playerIndex++;
                    }
                    else
                    {
                        playerName.text = Player.players[Player.playerOrder[playerIndex]].playerName;
                        backToMenu();
                        break;
                    }
                }

                // Reached only when every remaining player was skipped or chosen, which starts the
                // action phase.
                if (playerIndex == Player.players.Count)
                {
                    StartCoroutine("UseAttacks");
                }
            }
        }

        // GetKey fires on every frame the key is held, not just the first.
        if (Input.GetKey(Controls.cancel))
        {
            backToMenu();
        }
    }

    void backToMenu()
    {
        fightSceneManager.backToFightMenu();
        position = "Attack";
        transform.position = positions[position];
        state = State.MENU;
    }

    IEnumerator UseAttacks()
    {
        fightSceneManager.AnimationScene();

        while (selectedActions.Count > 0)
        {
            // A new action is dequeued only when no animation is playing, so each one waits for
            // the last; SkillAnimator clears the flag when its animation ends.
            if (!Skills.isAnimating)
            {
                var action = selectedActions.Dequeue();
                string skill = action.Item2;
                Player player = action.Item3;
                playerName.text = player.playerName;


                if (action.Item1)
                {
                    Skills.Use(skill, foe, player);
                }
                else
                {
                    Items.Use(skill);
                }
            }
            yield return null;
        }

        playerName.text = "";
        
        // Waits for the last action's animation before the foe acts.
        while (Skills.isAnimating)
        {
            yield return null;
        }
        
        selectedActions.Clear();

        // A win set during the players' actions skips the foe's turn.
        if (!FightSceneManager.isFightWon)
            foeTurn();
    }

    void foeTurn()
    {
        string[] skills = Skills.skills[foe.foeName];

        // Random.Range with ints excludes its upper bound, so any index from 0 to Length - 1 can
        // come up.
        Skills.Use(Skills.skills[foe.foeName][UnityEngine.Random.Range(0, skills.Length)], null,null);

        playerIndex = 0;
        // Finds the first living player. The bound stops at the last index, so that player is
        // picked even if dead.
        while(Player.players[Player.playerOrder[playerIndex]].hp <= 0 && playerIndex < Player.players.Count - 1)
        {
            playerIndex++;
        }
        playerName.text = Player.players[Player.playerOrder[playerIndex]].playerName;
        
        backToMenu();
    }

    void updateHp()
    {
        foeHp.text = foe.hp.ToString();
        for(int i = 0; i < Player.players.Count; i++)
        {
            // Slot i shows the player at playerOrder[i], so playersHp needs at least as many
            // entries as there are players.
            playersHp[i].text = Player.players[Player.playerOrder[i]].hp.ToString();
        }
    }
}
