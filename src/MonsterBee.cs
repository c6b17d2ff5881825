/*
 * Bee enemy that turns toward the player and chases them once they come within chaseRadius. Within
 * 3 units it circles them. While sting is set, StingAttackIE repeats every two seconds, playing
 * the sting animation and emitting one stinger particle. All chasing pauses while the camera's
 * treeShow flag is set.
 */
using UnityEngine;
using System.Collections;
using ES2Types;
using System;
using System.Collections.Generic;

public class MonsterBee : MonoBehaviour
{
    private Animator BeeAnimator;

    /// <summary>
    /// Random extra degrees added each frame while circling, so bees orbit at slightly different
    /// speeds.
    /// </summary>
    private float rand;

    private int damp = 5;
    private Vector3 playerPosition;


    private float dist;

    [HideInInspector]
    public bool sting;
    private Coroutine stingCo;

    [HideInInspector]
    public ParticleSystem Stinger;
    public AudioSource StingerAudioSource;

    public AudioClip StingerSoundEffect;

    [HideInInspector]
    public bool deathSting = true;

    /// <summary>
    /// Starts at 8. It is raised to 1000 the first time the bee gets close enough to orbit, so
    /// after that the bee effectively never gives up the chase.
    /// </summary>
    private int chaseRadius = 8;

    // Use this for initialization
    void Start()
    {
        rand = UnityEngine.Random.Range(.05f,.4f);

        BeeAnimator = GetComponent<Animator>();

        // This loop ends after its first wait unless sting is on by then. Update stops the loop
        // and starts a new one each time sting turns on.
        stingCo = StartCoroutine(StingAttackIE());

        Stinger = transform.GetChild(0).GetComponent<ParticleSystem>();


        if (DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            StingerAudioSource.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SingletonRefrencee.Instance.Player && !SingletonRefrencee.Instance.CameraTracksPlayer.treeShow)
        {
            dist = Vector3.Distance(transform.position, SingletonRefrencee.Instance.Player.transform.position);

            if (dist < chaseRadius)
            {
                var targetRotation = Quaternion.LookRotation(SingletonRefrencee.Instance.Player.transform.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * damp);



                if (!sting)
                {
                    // Restarting the loop here means the first sting comes two seconds after the
                    // player enters range.
                    sting = true;

                    StopCoroutine(stingCo);
                    stingCo = StartCoroutine(StingAttackIE());
                }

                // The bee approaches while it is more than 3 units away or more than 2 units off
                // vertically. Its speed is |dist - 2.7| units per second; at a distance of 5, it
                // moves 2.3 units per second.
                if ((dist > 3f)|| Math.Abs(transform.position.y - SingletonRefrencee.Instance.Player.transform.position.y) >2f)
                {
                    playerPosition.x = SingletonRefrencee.Instance.Player.transform.position.x;
                    playerPosition.y = SingletonRefrencee.Instance.Player.transform.position.y;
                    playerPosition.z = SingletonRefrencee.Instance.Player.transform.position.z;

                    transform.position = Vector3.MoveTowards(transform.position, playerPosition, Time.deltaTime * Math.Abs((dist - 2.7f)));
                }
                else
                {
                    if(chaseRadius==8)
                    {
                        chaseRadius = 1000;
                    }

                    // Orbits the player around the world Y axis by 50 degrees per second plus rand
                    // each frame.
                    transform.RotateAround(SingletonRefrencee.Instance.Player.transform.position, new Vector3(0, 1f, 0), 50*Time.deltaTime+rand);
                }

            }
            else
            {
                if (sting)
                {
                    // Clearing sting lets the pending loop end after its current wait instead of
                    // restarting.
                    sting = false;
                }

            }
        }
    }



    /// <summary>
    /// After two seconds, if still stinging and the camera is not showing the tree, sets the
    /// animator's attack flag. Half a second later it emits one stinger particle, but only if sting
    /// and deathSting are both still true. The loop then starts the next run.
    /// </summary>
    IEnumerator StingAttackIE()
    {
        yield return SingletonRefrencee.Instance.delay2s;

        if(sting)
        {
            if (!SingletonRefrencee.Instance.CameraTracksPlayer.treeShow)
            {
                BeeAnimator.SetBool("Sting Attack", true);

                yield return SingletonRefrencee.Instance.delay0point5s;

                if (sting && deathSting)
                {
                    if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                    {
                        StingerAudioSource.PlayOneShot(StingerSoundEffect, .3f);
                    }


                    Stinger.Emit(1);
                }
            }

            stingCo = StartCoroutine(StingAttackIE());

        }

        

    }
}
