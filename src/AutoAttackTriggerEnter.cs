/*
 * Tracks colliders on certain layers inside the player's attack trigger and attacks the first one
 * in the list. Attack checks the energy in OnCollEnterEvents. With enough energy it starts a light
 * attack, at the first tracked collider or at null when none are tracked. Without enough energy it
 * flinches and calls EnergyKamPikachu. AutoAttackStarter widens the circle and starts a
 * self-restarting loop that attacks every 0.5s. AutoAttackStopper shrinks the circle and ends the
 * loop. Awake registers this instance on the singleton so other scripts, such as BeeDamage, can
 * remove dead monsters from the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoAttackTriggerEnter : MonoBehaviour
{
    public List<Collider2D> MonstersInAttackCircle = new List<Collider2D>();
    private Coroutine tempCo;

    //to keep track of which colliders enter my auro trigger 
    void OnTriggerEnter2D(Collider2D other)
    {
        // The Contains check keeps each collider in the list at most once.
        if (!MonstersInAttackCircle.Contains(other))
        {
            // Only colliders on layers 20, 10, 30 or 28 are tracked.
            if (other.gameObject.layer == 20 || other.gameObject.layer == 10 || other.gameObject.layer == 30 || other.gameObject.layer == 28)
            {
                MonstersInAttackCircle.Add(other);
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (MonstersInAttackCircle.Contains(other))
        {
            MonstersInAttackCircle.Remove(other);
        }
    }
    public void Attack()
    {
        // Energy exactly equal to the dissipate rate still allows the attack.
        if (SingletonRefrencee.Instance.OnCollEnterEvents.EvlelorEnergy >= SingletonRefrencee.Instance.OnCollEnterEvents.EnergyDissipateRate)
        {
            if (MonstersInAttackCircle.Count > 0)
            {
                // Index 0 is the earliest-added collider still in the list.
                StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.LightAttack(MonstersInAttackCircle[0].transform));
                SingletonRefrencee.Instance.PlayerController2D.Attack(MonstersInAttackCircle[0].gameObject);
            }
            else
            {
                StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.LightAttack(null));
            }
            SingletonRefrencee.Instance.PlayerController2D.FlinchOnAttack();
        }
        else
        {
            SingletonRefrencee.Instance.PlayerController2D.FlinchOnAttack();
            SingletonRefrencee.Instance.OnCollEnterEvents.EnergyKamPikachu();
        }
    }
    public void AutoAttackStarter()
    {
        // The null guard stops a second loop from starting while one is running.
        if (tempCo == null)
        {
            GetComponent<CircleCollider2D>().radius = 14;
            tempCo = StartCoroutine(AutoAttack());
        }
    }
    public void AutoAttackStopper()
    {
        if (tempCo != null)
        {
            GetComponent<CircleCollider2D>().radius = 10;
            StopCoroutine(tempCo);
            tempCo = null;
        }
    }

    public IEnumerator AutoAttack()
    {
        if (MonstersInAttackCircle.Count >0)
            {
                Attack();
            }
        //attack after delay of 0.5s
        yield return SingletonRefrencee.Instance.delay0point5s;
        // Each pass starts the next pass and stores it in tempCo, so AutoAttackStopper stops the
        // pass that is currently waiting.
        tempCo = StartCoroutine(AutoAttack());
    }
    private void Awake()
    {
        SingletonRefrencee.Instance.AutoAttackTriggerEnter = this;
    }
}
