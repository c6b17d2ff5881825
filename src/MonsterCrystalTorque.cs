/*
 * Crystal shard that is thrown up with random sideways drift and spin when it appears. After nine
 * seconds it shrinks in ten steps and deactivates. Touching an object on layer 13 starts the same
 * shrink at double speed.
 */
using UnityEngine;
using System.Collections;
using ES2Types;
using System;
using System.Collections.Generic;

public class MonsterCrystalTorque : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        var RigidBody2D = GetComponent<Rigidbody2D>();

        RigidBody2D.AddForce(Vector2.up * 8f, ForceMode2D.Impulse);

        // rand lies in [-3.5, 3.5]. Positive values push left and negative values push right by
        // |rand|, so the sideways impulse always has magnitude |rand|.
        float rand = UnityEngine.Random.Range(-1f, 1f) * 3.5f;
        if (rand >= 0)
        {
            RigidBody2D.AddForce(Vector2.left * rand, ForceMode2D.Impulse);
        }
        else
        {
            RigidBody2D.AddForce(Vector2.right * -rand, ForceMode2D.Impulse);
        }
        RigidBody2D.AddTorque(8f);



        // Two fixed waits make up the nine-second life before shrinking.
        yield return SingletonRefrencee.Instance.delay5s;

        yield return SingletonRefrencee.Instance.delay4s;

        //Scale it out
        transform.localScale = transform.localScale * .9f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * .8f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * .7f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * .6f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale *.5f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * .4f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * .3f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * .2f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * .1f;
        yield return SingletonRefrencee.Instance.delay0point05s;

        transform.localScale = transform.localScale * 0;
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == 13)
        {
            StartCoroutine(ScaleOutFast());
        }
        
    }

    IEnumerator ScaleOutFast()
    {
        // One cached delay of 0.025 s makes this shrink twice as fast as the timed one.
        var stepDelay = new WaitForSeconds(.025f);

        //Scale it out
        transform.localScale = transform.localScale * .9f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .8f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .7f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .6f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .5f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .4f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .3f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .2f;
        yield return stepDelay;

        transform.localScale = transform.localScale * .1f;
        yield return stepDelay;

        transform.localScale = transform.localScale * 0;
        gameObject.SetActive(false);
    }
}
