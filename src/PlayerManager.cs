/*
 * Seeds the static player registry with Mushi and Kabuto when it is empty at wake time.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    void Awake()
    {
        Dictionary<string, Player> players = Player.players;
        if (players.Count == 0)
        {

            Player player1 = new Player();
            player1.playerName = "Mushi";
            player1.hp = 100;
            player1.attack = 4;
            player1.defense = 6;
            players["Mushi"] = player1;

            Player player2 = new Player();
            player2.hp = 100;
            player2.attack = 6;
            player2.defense = 4;
            player2.playerName = "Kabuto";
            players["Kabuto"] = player2;

            // Skills draw a random index below the registry count into this list, so both must
            // hold the same names.
            Player.playerOrder = new List<string>() { "Mushi", "Kabuto" };


        }
    }
}
