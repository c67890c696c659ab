/*
 * Each frame, the validate key starts a fight against the bijoutière by storing her in Cursor.foe
 * before loading Fight, and K loads SimpleHeights.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Interactions : MonoBehaviour
{
    public GameObject foe;

    void Update()
    {

        if (Input.GetKeyDown(Controls.validate))
        {
            startFight();
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            SceneManager.LoadScene("SimpleHeights");
        }

    }

    void startFight()
    {
        Cursor.foe = Foe.foes["bijoutière"];
        SceneManager.LoadScene("Fight");
    }

}
