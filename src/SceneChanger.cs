using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F)){
            if (SceneManager.GetActiveScene().name == "Market"){
                Cursor.foe = Foe.foes["bijoutière"];
                SceneChanger.Fight();
            }
            if (SceneManager.GetActiveScene().name == "Fight"){
                SceneChanger.Market();
            }
        }
    }

    //scenes : market, fight
    public static void Market(){
        SceneManager.LoadScene("Market");
    }

    public static void Fight(){
        SceneManager.LoadScene("Fight");
    }
}
