/*
 * Starts the "Simple Heights" track and double-flashes the lightning object each time the track's
 * timer passes the next entry of lightningTimers. Entries are used strictly in array order, at
 * most one per frame.
 */
using System.Collections;
using UnityEngine;

public class SImpleHeights : MonoBehaviour
{
    public GameObject lightning;
    public AudioManager audioManager;

    float[] lightningTimers = { 12.7f, 14.1f, 85f, 09f, 87.3f, 161f, 07f, 163.1f };
    int lighningIndex;

    // Start is called before the first frame update
    void Start()
    {
        audioManager.Play("Simple Heights");
    }

    // Update is called once per frame
    void Update()
    {
        // An entry that is smaller than the one before it fires on the next frame, because the
        // timer is already past it.
        if (lighningIndex < lightningTimers.Length && audioManager.GetTimer("Simple Heights") > lightningTimers[lighningIndex])
        {
            StartCoroutine(Lightning());
            lighningIndex++;
        }
    }   

    IEnumerator Lightning()
    {
        // Two 0.1 second flashes with a 0.1 second gap, so about 0.4 seconds in all.
        lightning.SetActive(true);
        yield return new WaitForSeconds(.1f);
        lightning.SetActive(false);
        yield return new WaitForSeconds(.1f);
        lightning.SetActive(true);
        yield return new WaitForSeconds(.1f);
        lightning.SetActive(false);
    }
}
