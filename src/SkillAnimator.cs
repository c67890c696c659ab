/*
 * Waits for a skill animation object to reach its last sprite, then destroys it and clears
 * Skills.isAnimating. That lets Cursor's action loop go on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillAnimator : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    IEnumerator AnimateSkill((GameObject, int) data)
    {
        GameObject skillAnimation = data.Item1;
        int nbSprites = data.Item2;

        // Drops the last 9 characters of the object's name. For example, with 4 sprites the loop
        // waits for a sprite named skillName_3.
        string skillName = skillAnimation.name.Substring(0, skillAnimation.name.Length - 9);
        
        while (skillAnimation.GetComponent<SpriteRenderer>().sprite.name != skillName + "_" + (nbSprites - 1).ToString())
        {
            yield return null;
        }

        Destroy(skillAnimation);
        Skills.isAnimating = false;
    }
} 
