/*
 * Starts the zipline animation and the Gear child's audio once every fence in Fences has a local z
 * rotation of 280 degrees or less, polling by restarting Checker after each wait until that holds.
 * With no fences, or a null first entry, it starts them at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZiplinesManager : MonoBehaviour {

    Animation ZiplineAnim;
    public GameObject[] Fences;
    Coroutine tempCo;
    int testPassed;
	// Use this for initialization
	void Start ()
    {
        ZiplineAnim = GetComponent<Animation>();
        StartCoroutine(Checker());
    }

    public IEnumerator Checker()
    {
        testPassed = 0;
        if (Fences.Length > 0 && Fences[0]!=null)
        {
            yield return SingletonRefrencee.Instance.delay0point5s;
            for (int i = 0; i < Fences.Length; i++)
                if (Fences[i].gameObject.transform.localEulerAngles.z <= 280)
                    testPassed++;

            if (testPassed == Fences.Length)
                tempCo = StartCoroutine(DelayZipline());

            // Once DelayZipline has been started, tempCo stays set, so polling stops.
            if (tempCo == null)
                StartCoroutine(Checker());

        }
        else
        {
            ZiplineAnim.Play();
            transform.Find("Gear").GetComponent<AudioSource>().enabled = true;
        }
    }

    IEnumerator DelayZipline()
    {
        yield return SingletonRefrencee.Instance.delay0point4s;
        ZiplineAnim.Play();
        transform.Find("Gear").GetComponent<AudioSource>().enabled = true;
    }
}
