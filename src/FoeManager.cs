/*
 * Fills the static foe registry with two starting enemies when a scene containing this component
 * wakes.
 */
using System.ComponentModel.Design;
using System.Collections.Generic;
using UnityEngine;

public class FoeManager : MonoBehaviour
{
    void Awake()
    {
        Dictionary<string, Foe> foes = Foe.foes;
        // The empty check stops a reloaded scene from replacing foes whose stats have already
        // changed.
        if (foes.Count == 0)
        {

            Foe foe1 = new Foe();
            foe1.hp = 40;
            foe1.attack = 5;
            foe1.defense = 5;
            foe1.foeName = "souffleuse de verre";
            foes[foe1.foeName] = foe1;

            Foe foe2 = new Foe();
            foe2.hp = 40;
            foe2.attack = 5;
            foe2.defense = 5;
            foe2.foeName = "bijoutière";
            foes[foe2.foeName] = foe2;

        }
    }
}
