/*
 * Holds per-level scene references, shared yield instructions, fruit and skill counts, and the
 * state used to reset a level in place. Init unloads unused assets, forces a garbage collection
 * and replaces the static Instance with a fresh object, so every field returns to its initial
 * value. The class is not a MonoBehaviour, so Awake is an ordinary method that runs only when
 * called, after public references such as LevelNameGO are assigned. Awake records monster
 * positions and see-saw rotations and collects the Death-tagged objects, and the reset methods
 * later restore those recorded values.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingletonRefrencee
{
    public AudioSource SpatialAudioSource, SpatialAudioSourceGems;
    public GameObject Player;
    public GameObject LevelNameGO;
    public Camera Camera;
    public GameObject VisualChild;
    public ParticleSystem BhukBhuk;
    public ParticleSystem Residue;
    /// <summary>
    /// Filled by tag in Awake, matching SeeSawRot index for index.
    /// </summary>
    GameObject[] SeeSaw;
    public GameObject[] Monsters;
    public OnCollEnterEvents OnCollEnterEvents;
    public PlatformerMotor2D PlatformerMotor2D;
    public PlayerController2D PlayerController2D;
    public CameraTracksPlayer CameraTracksPlayer;
    public CanvasGroup CanvasGroupJoy, CanvasGroupPhy;
    public ControlsFadeIn ControlsFadeIn;
    public SkeletonAnimation SkeletonAnimation;
    public AutoAttackTriggerEnter AutoAttackTriggerEnter;
    /// <summary>
    /// Start positions recorded in Awake, aligned by index with Monsters.
    /// </summary>
    List<Vector3> MonstersPos = new List<Vector3>();
    List<Quaternion> SeeSawRot = new List<Quaternion>();
    public List<GameObject> MonstersKilled = new List<GameObject>();
    /// <summary>
    /// Shared yield instructions that coroutines can reuse instead of creating new ones for each
    /// wait.
    /// </summary>
    public WaitForEndOfFrame delayEndOfFrame = new WaitForEndOfFrame();
    public WaitForSeconds delay1s = new WaitForSeconds(1f);
    public WaitForSeconds delay2s = new WaitForSeconds(2f);
    public WaitForSeconds delay3s = new WaitForSeconds(3f);
    public WaitForSeconds delay4s = new WaitForSeconds(4f);
    public WaitForSeconds delay5s = new WaitForSeconds(5f);
    public WaitForSeconds delay0point05s = new WaitForSeconds(0.05f);
    public WaitForSeconds delay0point08s = new WaitForSeconds(0.08f);
    public WaitForSeconds delay0point1s = new WaitForSeconds(0.1f);
    public WaitForSeconds delay0point15s = new WaitForSeconds(0.15f);
    public WaitForSeconds delay0point166s = new WaitForSeconds(0.1666667f);
    public WaitForSeconds delay0point138s = new WaitForSeconds(0.1388889f);
    public WaitForSeconds delay0point2s = new WaitForSeconds(0.2f);
    public WaitForSeconds delay0point25s = new WaitForSeconds(0.25f);
    public WaitForSeconds delay0point3s = new WaitForSeconds(0.3f);
    public WaitForSeconds delay0point35s = new WaitForSeconds(0.35f);
    public WaitForSeconds delay0point4s = new WaitForSeconds(0.4f);
    public WaitForSeconds delay0point5s = new WaitForSeconds(0.5f);
    public WaitForSeconds delay0point6s = new WaitForSeconds(0.6f);
    public WaitForSeconds delay0point7s = new WaitForSeconds(0.7f);
    public WaitForSeconds delay0point8s = new WaitForSeconds(0.8f);
    public WaitForSeconds delay0point9s = new WaitForSeconds(0.9f);
    public float shotX;
    public bool Paused, EndScreen;
    public string SceneName;
    public int Apples, Oranges, Persemones, Watermelons, Blackberries, Gaiamelons, TotalFruitsCollected, AttackVal, AttractorVal, DefenceVal, JumpVal, RechargeVal, VectorJumpVal;
    GameObject[] DeathCollidersGO;
    public static SingletonRefrencee Instance;
    public void SeeSawRotationReset()
    {
        // Loops over the recorded rotations only, so see-saws found after Awake are never reset.
        for (int i = 0; i < SeeSawRot.Count; i++)
        {
            SeeSaw[i].transform.rotation = SeeSawRot[i];
        }
    }
    public static void Init()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Instance = new SingletonRefrencee();
    }
    public void Awake()
    {
        LevelNameGO.SetActive(true);
        Paused = false;
        // Searches by tag only when no array is set. A Monsters array assigned beforehand is kept
        // with no positions recorded for it, which leaves MonsterPositionReset nothing to restore.
        if (Monsters == null)
        {
            Monsters = GameObject.FindGameObjectsWithTag("Monster");
            for (int x = 0; x < Monsters.Length; x++)
            {

                MonstersPos.Add(Monsters[x].transform.position);
            }
        }
        if (SeeSaw == null)
        {
            SeeSaw = GameObject.FindGameObjectsWithTag("SEESAW");
            for (int x = 0; x < SeeSaw.Length; x++)
            {
                SeeSawRot.Add(SeeSaw[x].transform.rotation);
            }
        }


        // Unlike the arrays above, Death objects are looked up on every call and always start
        // deactivated.
        DeathCollidersGO = GameObject.FindGameObjectsWithTag("Death");
        DeactivateDeathColliders();
    }

    public void DeactivateDeathColliders()
    {
        for (int x = 0; x < DeathCollidersGO.Length; x++)
        {
            // Layer 0 is Unity's Default layer; ActivateDeathColliders moves the same objects to
            // layer 13.
            DeathCollidersGO[x].layer = 0;
        }
    }
    public void ActivateDeathColliders()
    {
        for (int x = 0; x < DeathCollidersGO.Length; x++)
        {
            DeathCollidersGO[x].layer = 13;
        }
    }
    public void MonsterPositionReset()
    {
        // Restores each surviving monster to its recorded position. Destroyed monsters compare
        // equal to null and are skipped, and indices stay aligned because Monsters is not searched
        // again.
        for (int x = 0; x < MonstersPos.Count; x++)
        {
            if (Monsters[x] != null)
            {
                Monsters[x].transform.position = MonstersPos[x];
                // Looks for a TreantMovement first on the first child and then on the monster
                // itself, so either layout gets its health and bar restored.
                TreantMovement treant = Monsters[x].transform.GetChild(0).GetComponent<TreantMovement>();
                if (treant != null)
                {
                    // Treants with a Squirkle (bosses) keep their current health.
                    if (treant.Squirkle == null)
                    {
                        treant.health = treant.originalHealth;
                        treant.barIsOn = false;
                        treant.healthBarSprite.enabled = true;
                        treant.healthBarSprite.sprite = SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[0];
                    }
                }
                treant = Monsters[x].GetComponent<TreantMovement>();

                if (treant != null)
                {
                    if (treant.Squirkle == null)
                    {
                        treant.health = treant.originalHealth;
                        treant.barIsOn = false;
                        treant.healthBarSprite.enabled = true;
                        treant.healthBarSprite.sprite = SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[0];
                    }
                }
                else
                {
                    // Checks for BeeDamage only when the root has no TreantMovement; a bee gets
                    // its original health back and no bar sprite.
                    BeeDamage bee = Monsters[x].GetComponent<BeeDamage>();
                    if (bee != null)
                    {
                        bee.health = bee.originalHealth;
                        bee.barIsOn = false;
                        bee.healthBarSprite.enabled = true;
                        bee.healthBarSprite.sprite = null;
                    }
                }
            }
        }
    }
}
