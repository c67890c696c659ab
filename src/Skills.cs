/*
 * Implements each combat skill as a private static method reached by reflection. Use and Check
 * strip spaces and hyphens from a skill name, so "Perce-oreille" becomes Perceoreille, then call
 * the matching method or its guard with a "Check" prefix. Static fields carry the current foe,
 * player and skill name into these parameterless methods, so Use or Check must set them first. The
 * effects change Foe and Player stats in place and queue lines into FightSceneManager's dialogue.
 */
using System.ComponentModel.Design;
using System.Reflection;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skills : MonoBehaviour
{

    /// <summary>
    /// Keys are player and foe names, and each listed skill must match a method name once spaces
    /// and hyphens are removed, as with "ratPack", which is used unchanged.
    /// </summary>
    public static Dictionary<string, string[]> skills = new Dictionary<string, string[]>{
        {"Mushi",new string[4]{"Seduction", "Bondage", "Swarm of Hoplia Coerulea", "Belittling"}},
        {"Kabuto",new string[4]{"Knife throw", "Firecracker", "Feint", "ratPack"}},
        {"souffleuse de verre",new string[1]{"Graphites"}},
        {"bijoutière",new string[2]{"La parure", "Perce-oreille"}}
    };


    /// <summary>
    /// Use and Check set these, and they keep their last values between calls.
    /// </summary>
    private static Foe foe;
    private static Player player;
    private static string skillName;

    /// <summary>
    /// Animate raises this flag so that other code can tell a skill animation is running.
    /// </summary>
    public static bool isAnimating = false;

    private static SkillAnimator skillAnimator;

    /*Pour ajouter une nouvelle competence, il faut ajouter son nom dans 
    le dictionnaire qui genere les dialogues et il faut que le nom de la 
    fonction s'appelle pareil dans lanimation
     */
    public static void Use(string _skillName, Foe _foe, Player _player)
    {
        skillName = _skillName;
        player = _player;
        foe = _foe;
        // For example, "Swarm of Hoplia Coerulea" becomes SwarmofHopliaCoerulea, and "La parure"
        // becomes Laparure.
        string nomMethode = skillName.Replace(" ", "");
        nomMethode = nomMethode.Replace("-", "");
        // A name with no matching method leaves method null, so the Invoke below throws, which
        // means every name reaching Use needs a method.
        MethodInfo method = typeof(Skills).GetMethod(nomMethode, BindingFlags.NonPublic | BindingFlags.Static);
        // Logs the dialogue queue as it stands before the skill adds its own lines.
        foreach (var text in FightSceneManager.dialogueTexts)
        {
            Debug.Log(text);
        }
        method.Invoke(null, null);
    }

    public static bool Check(string skillName, Foe _foe, Player _player)
    {
        foe = _foe;
        player = _player;
        string nomMethode = skillName.Replace(" ", "");
        nomMethode = nomMethode.Replace("-", "");
        MethodInfo method = typeof(Skills).GetMethod("Check" + nomMethode, BindingFlags.NonPublic | BindingFlags.Static);
        // A skill without a Check method is always usable; otherwise its guard decides, and a
        // refusal queues a dialogue line.
        return method == null || (bool)method.Invoke(null, null);
    }

    private static void Animate(string skillName, int nbSprites){
        isAnimating = true;
        // The path comes from the acting player and the skill, as in Skills/Mushi/Swarm of Hoplia
        // Coerulea/Swarm of Hoplia Coerulea_0, and the instance is placed at (0, -0.2, 0).
        GameObject loadedPrefab = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Sprites/Animations/Skills/"+player.playerName+"/"+skillName+"/"+skillName+"_0"),new Vector3(0, -0.2f, 0), Quaternion.identity);
        // Unity treats a destroyed component as false, so after a scene reload the animator is
        // looked up again.
        if (!skillAnimator){
            skillAnimator = GameObject.Find("SkillAnimator").GetComponent <SkillAnimator>();
        }
        // The prefab and frame count are passed as one tuple, because starting a coroutine by name
        // accepts only a single argument.
        skillAnimator.StartCoroutine ("AnimateSkill", (loadedPrefab, nbSprites));
    }

    private static bool CheckSeduction(){
        if (foe.isSeducted) {
            FightSceneManager.isDialogue = true;
            FightSceneManager.dialogueTexts.Enqueue("Cet ennemi est déjà séduit");
        }
        return !foe.isSeducted;
    }

    private static void Seduction()
    {
        foe.isSeducted = true;
        // Multiplying before dividing keeps integer precision: attack 5 becomes 15 and then 3,
        // where dividing first would give 0.
        foe.attack *= 3;
        foe.attack /= 4;
    }

    private static void Bondage()
    {
        // Damage uses Mushi's registry attack whatever player was passed in: 4 × 5 = 20, which
        // against defense 5 removes 4 hp.
        foe.takeDamages(Player.players["Mushi"].attack * 5);
    }

    private static void SwarmofHopliaCoerulea()
    {
        // Precision 100 becomes 75, which raises Feint's damage.
        foe.precision *= 3;
        foe.precision /= 4;
        Animate(skillName, 48);       
    }

    private static bool CheckBelittling(){
        if (foe.isBelittled)
        {
            FightSceneManager.isDialogue = true;
            FightSceneManager.dialogueTexts.Enqueue("Cet ennemi est déjà rabaissé");
        }
        return !foe.isBelittled;
    }

    private static void Belittling()
    {
        foe.isBelittled = true;
        if (foe.isSeducted)
        {
            // A seduced foe loses a third of its defense and any other foe loses a quarter, yet
            // defense 5 ends at 3 either way (10/3 and 15/4).
            foe.defense *= 2;
            foe.defense /= 3;
        }
        else {
            foe.defense *= 3;
            foe.defense /= 4;
        }
    }

    private static void Knifethrow()
    {
        foe.takeDamages(Player.players["Kabuto"].attack * 10);
    }

    private static void Firecracker()
    {
        foe.takeDamages(Player.players["Kabuto"].attack * 15);
    }

    private static void Feint()
    {
        // The division by 100f keeps the fraction: at precision 75 the multiplier is 5 + (int)(20
        // × 0.25) = 10, so Kabuto's attack of 6 deals 60 before defense.
        foe.takeDamages(Player.players["Kabuto"].attack * (5 + (int)((20) * (1 - foe.precision / 100f))));
    }

    private static void ratPack() {
        // The integer Range excludes its upper bound, so the skill lands one to four hits, and
        // each hit is divided by defense on its own.
        int nbAttaques = UnityEngine.Random.Range(1, 5);
        for (int i = 0; i < nbAttaques; i++) {
            foe.takeDamages(Player.players["Kabuto"].attack * 5);
        }
    }

    private static Player getPlayerTargeted() {
        int playerNo = UnityEngine.Random.Range(0, Player.players.Count);
        Player player = Player.players[Player.playerOrder[playerNo]];
        // At least one player must have hp above zero, or the redraw never ends.
        while (player.hp <= 0) {
            playerNo = UnityEngine.Random.Range(0, Player.players.Count);
            player = Player.players[Player.playerOrder[playerNo]];
        }
        return player;
    }

    private static void Graphites() {
        // The target here is drawn without checking hp, and the damage comes from the registry's
        // souffleuse de verre rather than the foe passed in.
        int playerNo = UnityEngine.Random.Range(0, Player.players.Count);
        Player.players[Player.playerOrder[playerNo]].takeDamages(Foe.foes["souffleuse de verre"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("Souffleuse de verre : utilise \"Graphites\"");
        FightSceneManager.dialogueTexts.Enqueue("Souffleuse de verre : Sculpter vos corps est un art sanglant.");
        FightSceneManager.dialogueTexts.Enqueue("Mushi : Désolé mais je préfère quand le verre est en tesson, c'est plus tranchant.");
        FightSceneManager.dialogueTexts.Enqueue("Kabuto : Vous faites des bouteilles que les ivrognes remplissent de leur pisse.");
    }
    
    private static void Laparure() {
        // Only this foe skill goes through getPlayerTargeted, so it always lands on a living
        // player.
        Player playerTargeted = getPlayerTargeted();
        playerTargeted.takeDamages(Foe.foes["bijoutière"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("Bijoutière : utilise \"La parure\"");
        FightSceneManager.dialogueTexts.Enqueue("Bijoutière : Cela vous va à ravir ! Je vous la cède seulement pour une dette à vie, Madame Loisel.");
    }

    private static void Perceoreille() {
        // As with Graphites, a downed player can be drawn, and the damage uses the registry's
        // bijoutière.
        int playerNo = UnityEngine.Random.Range(0, Player.players.Count);
        Player.players[Player.playerOrder[playerNo]].takeDamages(Foe.foes["bijoutière"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("Bijoutière : utilise \"Perce-oreille\"");
        FightSceneManager.dialogueTexts.Enqueue("Bijoutière : Piercings, écarteurs, boucles d’oreilles, vous n’avez jamais assez de trous pour faire vos cochonneries.");
        FightSceneManager.dialogueTexts.Enqueue("Mushi : Je n’ai pas besoin de vos diamants pour briller tout en résistant à vos attaques.");
        FightSceneManager.dialogueTexts.Enqueue("Kabuto : Votre superficialité est-elle une caractéristique de votre classe sociale ?");
    }
}
