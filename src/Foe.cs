/*
 * Holds one enemy's combat stats and status flags, along with a static registry of foes keyed by
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Foe
{    
    public string foeName;

    public int attack;

    public int defense;
    public int hp;

    public int precision = 100;

    public void takeDamages(int damages)
    {
        // Integer division truncates, so 25 damage against defense 5 removes 5 hp, and defense
        // must not be zero.
        hp -= damages/defense;
    }

    public bool isSeducted = false;
    public bool isBelittled = false;

    public static Dictionary<string, Foe> foes = new Dictionary<string, Foe>();

}
