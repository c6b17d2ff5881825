/*
 * Start shows at most one reward object, picked from the Gems, EvlelorCoins and Fruits flags.
 * While the object named Player stays inside the trigger, OpenBox plays a load animation, waits,
 * opens the chest, emits particles and hides the reward. Leaving early stops that coroutine and
 * plays the load animation backwards from its current point. When OpenBox completes, the component
 * disables itself, so OnTriggerEnter2D ignores later entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CHEST : MonoBehaviour {

    public bool Gems,EvlelorCoins,Fruits;

    public GameObject GemsGO,EvlelorCoinsGO,FruitsGO;

    public int valueAdd;

    public Animator ChestAnim;

    public Animation LoadAnim;
    Coroutine TEMPCO;

    public ParticleSystem PS;

    // Use this for initialization
    void Start () {

        // Only the first true flag counts, in the order Gems, EvlelorCoins, Fruits.
        if (Gems)
        {
            GemsGO.SetActive(true);
            
        }
        else if (EvlelorCoins)
        {
            EvlelorCoinsGO.SetActive(true);
            
        }
        else if (Fruits)
        {
            FruitsGO.SetActive(true);
            
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.name == "Player" && enabled)
        {
            TEMPCO =  StartCoroutine(OpenBox());
            
        }
           
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.name == "Player")
        {
            if(TEMPCO != null)
            {
                StopCoroutine(TEMPCO);
                LoadAnim.Play("TreasureLoad");
                // A speed of -1 runs the clip in reverse from its current time, unwinding the
                // progress made so far.
                LoadAnim["TreasureLoad"].time = LoadAnim["TreasureLoad"].time;
                LoadAnim["TreasureLoad"].speed = -1;
                LoadAnim.Play("TreasureLoad");
            }
        }
    }


    IEnumerator OpenBox()
    {
        LoadAnim["TreasureLoad"].speed = 1;
        LoadAnim.Play("TreasureLoad");
        // The player must stay inside through this shared delay4s wait for the chest to open.
        yield return SingletonRefrencee.Instance.delay4s;
        ChestAnim.SetTrigger("Open");
        PS.Emit(20);
        yield return SingletonRefrencee.Instance.delay2s;
        if (Gems)
        {
            GemsGO.SetActive(false);
        }
        else if (EvlelorCoins)
        {
           
			EvlelorCoinsGO.SetActive(false);
        }
        else if (Fruits)
        {
           
			FruitsGO.SetActive(false);
        }
		PS.Emit(20);
		this.enabled = false;
	}
}
