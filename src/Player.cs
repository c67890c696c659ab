/*
 * Holds one party member's combat stats, a static registry keyed by name, and a separate order
 * list that skills index by position.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using UnityEngine;

public class Player
{
    public string playerName;

    public int attack;

    public int defense;
    public int hp;

    public int precision = 100;    

    public static List<string> playerOrder;
    

    public void takeDamages(int damages)
    {
        hp -= damages/defense;
    }

    public static Dictionary<string, Player> players = new Dictionary<string, Player>();
    
}
