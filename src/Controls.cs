/*
 * Holds the key bindings as static fields that the intro, fight manager and cursor read directly.
 * An instance is never needed for this.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controls : MonoBehaviour
{
    public static KeyCode
        right = KeyCode.RightArrow,
        left = KeyCode.LeftArrow,
        up = KeyCode.UpArrow,
        down = KeyCode.DownArrow,
        validate = KeyCode.Return,
        cancel = KeyCode.Backspace;
    
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
