using System.Collections.Generic;

public class Dialogues {

    /// <summary>
    /// Finds a static method whose name joins the two arguments and returns the queue it builds.
    /// For example, ("bijoutière", "EndFight") calls bijoutièreEndFight. If no method matches,
    /// Invoke runs on null and throws.
    /// </summary>
    public static Queue<string> GetDialogue(string characterName,string dialogueName)
    {
        string methodName = characterName + dialogueName;

        return (Queue<string>)typeof(Dialogues)
            .GetMethod(methodName, System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Static)
            .Invoke(null,null);
    }

    private static Queue<string> bijoutièreEndFight()
    {
        Queue<string> x = new Queue<string>();
        x.Enqueue("test1");
        x.Enqueue("test2");
        x.Enqueue("test3");
        return x;
    }
}
