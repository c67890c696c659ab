/*
 * Plays the intro as a chain of dialogue lines that each fade in, wait for the validate key, then
 * fade out before the next one appears (after the last, the market loads), while story images
 * cross-fade at set lines. textsIndex and imageIndex are the state the coroutines share. Update
 * starts changeText only once displayText has set canPassDialogue. It starts changeImage when the
 * line index and image index reach one of three matching pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Introduction : MonoBehaviour
{
    public SpriteRenderer[] images;
    public Text dialogueText;

    private bool canPassDialogue;
    /// <summary>
    /// Keys run from 0 in reading order; displayText reads texts[textsIndex], so they must stay
    /// consecutive. The speaker tag only chooses the text colour.
    /// </summary>
    private Dictionary<int, (textType, string)> texts = new Dictionary<int, (textType, string)>()
    {
        {0, (textType.KABUTO, "Mushi ...")},
        {1, (textType.KABUTO, "Mushi\u00A0... Mushi\u00A0!!!")},
        {2, (textType.DESCRIPTION, "Je revins à moi.")},
        {3, (textType.DESCRIPTION, "L’eau dissonante de la cascade sonnait comme un acouphène en mes oreilles.")},
        {4, (textType.DESCRIPTION, "Je plissais les yeux, aveuglée par la lanterne que Kabuto me mettait en plein visage.")},
        {5, (textType.DESCRIPTION, "Je la repoussai d’un revers du bras plutôt agressif. Le verre se brisa contre le sol et la flamme s’éteignit.")},
        {6, (textType.DESCRIPTION, "Je regardai les alentours.")},
        {7, (textType.DESCRIPTION, "Je suis bien chez moi, au sein de ma grotte souterraine, qui abritait le long de son cours d’eau de nombreux insectes, notamment des Hoplia coerulea, mes préférés.")},
        {8, (textType.DESCRIPTION, "Je me sens en sécurité ici mais Kabuto commençait à manifester sa lassitude pour cet endroit récemment.")},
        {9, (textType.DESCRIPTION, "Il sortait de plus en plus sans me prévenir.")},
        {10, (textType.KABUTO, "Je suis désolé Mushi… Je ne voulais pas t’inquiéter.")},
        {11, (textType.DESCRIPTION, "Ha oui, il parle de sa dernière fugue.")},
        {12, (textType.DESCRIPTION, "J’étais si dévastée qu’il puisse lui arriver malheur à l’extérieur sans que je ne puisse intervenir que j’ai fais une crise d’angoisse avant de m’évanouir.")},
        {13, (textType.DESCRIPTION, "Elles sont fréquentes depuis quelques temps.")},
        {14, (textType.MUSHI, "Moi aussi je suis désolée Kabuto, je te fais confiance mais je me méfie des grandes personnes qui pourraient mettre la main sur toi.")},
        {15, (textType.MUSHI, "Je ne voulais pas entraver ta liberté.")},
    };

    private int textsIndex;
    private int imageIndex;

    // Start is called before the first frame update
    void Start()
    {
        dialogueText.text = texts[textsIndex].Item2;
        StartCoroutine(displayText());
    }

    // Update is called once per frame
    void Update()
    {
        if(canPassDialogue && Input.GetKeyDown(Controls.validate))
            StartCoroutine(changeText());
        
        if (textsIndex == 2 && imageIndex == 0 || textsIndex == 3 && imageIndex == 1 || textsIndex == 4 && imageIndex == 2)
            StartCoroutine(changeImage());
    }

    IEnumerator changeText()
    {
        // Cleared first so extra key presses during the fade-out can't start overlapping
        // changeText coroutines.
        canPassDialogue = false;
        while (dialogueText.color.a > 0f)
        {
            // Alpha drops by 0.01 per frame, so a full fade takes about 100 frames.
            dialogueText.color = new Color(dialogueText.color.r, dialogueText.color.g, dialogueText.color.b, dialogueText.color.a - .01f);
            yield return null;
        }
        textsIndex++;
        if (textsIndex < texts.Count)
            StartCoroutine(displayText());
        else
            SceneChanger.Market();
    }

    IEnumerator displayText()
    {
        dialogueText.text = texts[textsIndex].Item2;

        // Mushi's lines are blue, Kabuto's red and descriptions white; every line starts at alpha
        // 0 for the fade-in.
        if (texts[textsIndex].Item1 == textType.MUSHI)
            dialogueText.color = new Color(0f, 0f, 1f, 0f);
        else if (texts[textsIndex].Item1 == textType.KABUTO)
            dialogueText.color = new Color(1f, 0f, 0f, 0f);
        else
            dialogueText.color = new Color(1f, 1f, 1f, 0f);

        while (dialogueText.color.a < 1f)
        {
            dialogueText.color = new Color(dialogueText.color.r, dialogueText.color.g, dialogueText.color.b, dialogueText.color.a + .01f);
            yield return null;
        }
        canPassDialogue = true;
    }

    IEnumerator changeImage()
    {
        SpriteRenderer currentImage = images[imageIndex];
        // Advanced at once so that Update starts this only once; the next image is kept here, as
        // the index may move on again before displayImage starts.
        imageIndex++;
        SpriteRenderer nextImage = images[imageIndex];
        bool displayNextImage = false;

        // Lines passed quickly can start this before the image has finished fading in; the extra
        // frame lets displayImage see it opaque and end before the fade-out begins.
        while (currentImage.color.a < 1f)
            yield return null;
        yield return null;

        while (currentImage.color.a > 0f)
        {
            // Loses 0.003 alpha per frame, about 334 frames from fully opaque.
            currentImage.color = new Color(1f, 1f, 1f, currentImage.color.a - 0.003f);

            // The next image starts fading in once this one falls below 0.2 alpha, so the two
            // overlap; the flag keeps it from starting twice.
            if (currentImage.color.a < 0.2 && !displayNextImage)
            {
                StartCoroutine(displayImage(nextImage));
                displayNextImage = true;
            }
            yield return null;
        }
    }

    IEnumerator displayImage(SpriteRenderer currentImage)
    {
        while (currentImage.color.a < 1f)
        {
            // At 0.002 per frame the fade-in takes about 500 frames, slower than the fade-out.
            currentImage.color = new Color(1f, 1f, 1f, currentImage.color.a + 0.002f);
            yield return null;
        }
    }

    enum textType
    {
        MUSHI,
        KABUTO,
        DESCRIPTION
    }
}
