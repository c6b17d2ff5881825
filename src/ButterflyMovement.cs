/*
 * Plays one of six ButterflyMovement clips at random and picks a new one every 2s, or every 10s
 * when delay is set. With delay on, OnEnable does not start the cycle, so DesiStart has to be
 * called from elsewhere.
 */
using System.Collections;
using UnityEngine;

public class ButterflyMovement : MonoBehaviour
{
    private Animation Anim;
    public bool delay;
    /// <summary>
    /// Cached so the 10s wait object is not allocated again on every cycle.
    /// </summary>
    private WaitForSeconds delay10s = new WaitForSeconds(10f);

    void Awake()
    {
        Anim = GetComponent<Animation>();
    }
    void OnEnable()
    {
        if (!delay)
            DesiStart();
    }

    public void DesiStart()
    {
        //play a random anim

        int rndm = Mathf.FloorToInt(Random.Range(1f, 6.9f));
        switch (rndm)
        {
            case 1:
                Anim.Play("ButterflyMovement1");
                break;
            case 2:
                Anim.Play("ButterflyMovement2");
                break;
            case 3:
                Anim.Play("ButterflyMovement3");
                break;
            case 4:
                Anim.Play("ButterflyMovement4");
                break;
            case 5:
                Anim.Play("ButterflyMovement5");
                break;
            case 6:
                Anim.Play("ButterflyMovement6");
                break;
        }

        // Each call starts its own loop, so calling DesiStart while a cycle is already running
        // adds a second, parallel cycle.
        StartCoroutine(RandomizeMovement());
    }

    private IEnumerator RandomizeMovement()
    {
        if (!delay)
        {
            yield return new WaitForSeconds(2f);
            DesiStart();
        }
        else
        {
            yield return delay10s;
            DesiStart();
        }
    }
}
