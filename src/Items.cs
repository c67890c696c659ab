/*
 * Lists each player's items and runs them by name through reflection. Use and Check strip spaces
 * from the name, so "Item 1" maps to Item1. Check looks for a public static Check method with that
 * suffix and allows the item when none exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Items {

    public static Dictionary<string, string[]> items = new Dictionary<string, string[]>()
    {
        { "Mushi", new string[] { "Item1"} },
        { "Kabuto", new string[] { } }
    };

    public static void Use(string itemName)
    {
        string itemName2 = itemName.Replace(" ", "");

        // NonPublic is included so private item methods such as Item1 are found.
        typeof(Items).GetMethod(itemName2, System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Static).Invoke(null, null);
    }

    public static bool Check(string itemName)
    {
        string itemName2 = itemName.Replace(" ", "");

        System.Reflection.MethodInfo methode = typeof(Items).GetMethod("Check"+itemName2, System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.Static);

        // With no matching Check method an item can always be used.
        if (methode != null)
            return (bool)typeof(Items).GetMethod("Check"+itemName2, System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.Static).Invoke(null, null);
        else
            return true;
    }

    private static void Item1()
    {
        Debug.Log("a");
    }
}
