/*
 * Handles health, the health bar and death for a bee monster. Start picks health and a size
 * multiplier from the scene name, then applies a random extra scale. Damage subtracts the hit plus
 * the global AttackVal, shows the amount, chooses one of four bar sprites by remaining health and
 * sprays crystals after 0.2s. It then either starts EnemyDie or shows the bar, which BarDelay
 * hides 2s later. tempCo and barIsOn track that one hide coroutine, so every new hit restarts the
 * 2s window. EnemyDie removes the bee from the player's target list, disables it, updates the
 * shared kill and bonus counters, and DeathDelay deactivates the object about 2.6s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class BeeDamage : MonoBehaviour
{
    [HideInInspector]
    public int originalHealth;
    public GameObject EnemyHealthBar;
    public GameObject deathCloud;

    [Header("Big to Small Sprites")]
    public Sprite[] barSprites;
    [HideInInspector]
    public SpriteRenderer healthBarSprite;

    private Animation EnemyHealthBarAnim;
    private Animation TextAnim;
    public GameObject MonsterBee;
    [HideInInspector]
    public CircleCollider2D CircleCollider2D;
    [HideInInspector]
    public MonsterBee MonsterBeeScript;
    public TextMeshPro TextAboveTxt;
    [HideInInspector]
    public bool barIsOn = false;
    [HideInInspector]
    public bool isDed;
    private Coroutine tempCo;


    [HideInInspector]
    public int health = 14;


    void Start()
    {
        //update health according to level - also update size


        if (SingletonRefrencee.Instance.SceneName == "L1")
        {
            health = 14;
            transform.localScale = transform.localScale * 1.15f;
        }
        else if (SingletonRefrencee.Instance.SceneName == "L1a")
        {
            health = 16;
            transform.localScale = transform.localScale * 1.15f;
        }
        else if (SingletonRefrencee.Instance.SceneName == "L2")
        {
            health = 20;
            transform.localScale = transform.localScale * 1.25f;
        }
        else if (SingletonRefrencee.Instance.SceneName == "L2a")
        {
            health = 21;
            transform.localScale = transform.localScale * 1.25f;
        }
        else if (SingletonRefrencee.Instance.SceneName == "L3")
        {
            health = 22;
            transform.localScale = transform.localScale * 1.25f;
        }
        else if (SingletonRefrencee.Instance.SceneName == "L3a")
        {
            health = 23;
            transform.localScale = transform.localScale * 1.25f;
        }
        else
        {
            health = 24;
            transform.localScale = transform.localScale * 1.3f;
        }


        //initialize imp components
        originalHealth = health;
        EnemyHealthBarAnim = EnemyHealthBar.GetComponent<Animation>();
        healthBarSprite = EnemyHealthBar.GetComponent<SpriteRenderer>();
        CircleCollider2D = GetComponent<CircleCollider2D>();
        MonsterBeeScript = GetComponent<MonsterBee>();
        TextAnim = TextAboveTxt.GetComponent<Animation>();


        //initialize random scale
        float randomScale = Random.Range(0.75f, 1.1f);
        transform.localScale = transform.localScale * randomScale;

        if (deathCloud.activeSelf) deathCloud.SetActive(false);
    }
    public IEnumerator Damage(int i)
    {
        // With i 2, AttackVal 3 and health 20, health drops to 15.
        health -= i + SingletonRefrencee.Instance.AttackVal;


        TextAboveTxt.text = (-(i + SingletonRefrencee.Instance.AttackVal)).ToString();


        //visually indicate healhbar
        if (health <= originalHealth / 4)
        {
            if (healthBarSprite.sprite != barSprites[3])
                healthBarSprite.sprite = barSprites[3];
        }
        else if (health <= originalHealth / 2)
        {
            if (healthBarSprite.sprite != barSprites[2])
                healthBarSprite.sprite = barSprites[2];
        }
        else if (health <= 3 * originalHealth / 4)
        {
            if (healthBarSprite.sprite != barSprites[1])
                healthBarSprite.sprite = barSprites[1];
        }
        else
        {
            if (healthBarSprite.sprite != barSprites[0])
                healthBarSprite.sprite = barSprites[0];
        }

        //stop previous coroutine if any
        if (tempCo != null)
        {
            StopCoroutine(tempCo);
            barIsOn = false;
        }


        //spray crystals
        yield return SingletonRefrencee.Instance.delay0point2s;
        StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.CrystalSpray(this.transform.position));
        TextAnim.Play("damageTextShow");


        //check is i am dead
        if (health <= 0 && !isDed)
        {
            healthBarSprite.sprite = null;
            isDed = true;
            StartCoroutine(EnemyDie());
        }
        //show and hide healthbar
        if (!barIsOn && !isDed)
        {

            EnemyHealthBarAnim.Play("healthbarshow");
            barIsOn = true;
            tempCo = StartCoroutine(BarDelay());
        }


    }


    private IEnumerator BarDelay()
    {

        yield return SingletonRefrencee.Instance.delay2s;

        // This runs only if no later hit stopped the coroutine during the 2s wait.
        EnemyHealthBarAnim.Play("healthbarhide");
        barIsOn = false;

    }

    public IEnumerator EnemyDie()
    {
        //stop health show hide
        if (tempCo != null)
        {
            StopCoroutine(tempCo);
        }
        //remove me from auto atack list of player
        if (SingletonRefrencee.Instance.AutoAttackTriggerEnter.MonstersInAttackCircle.Contains(CircleCollider2D))
        {
            SingletonRefrencee.Instance.AutoAttackTriggerEnter.MonstersInAttackCircle.Remove(CircleCollider2D);
        }


        //play effects and hide
        healthBarSprite.enabled = false;
        MonsterBeeScript.deathSting = false;
        // The blast plays only when no "SFX" tag is stored in DesiPlayerPrefs' data.
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            // The shared spatial source is moved to the bee first, so the one-shot is heard from
            // the bee's position.
            SingletonRefrencee.Instance.SpatialAudioSource.transform.position = MonsterBee.transform.position;
            SingletonRefrencee.Instance.SpatialAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.MonsterDieBlast, 1);

        }
        MonsterBee.SetActive(false);
        MonsterBeeScript.enabled = false;
        CircleCollider2D.enabled = false;


        //increase count
        SingletonRefrencee.Instance.MonstersKilled.Add(this.gameObject);


        //update text

        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        SingletonRefrencee.Instance.OnCollEnterEvents.MONSTERNAMETxt.text = LanguageManager.Instance.LMan.getString("HORNETBEE");

        // Each kill adds 2; a counter of 4 becomes 6 and shows "+6".
        SingletonRefrencee.Instance.OnCollEnterEvents.bonusCounter += 2;
        SingletonRefrencee.Instance.OnCollEnterEvents.BonusTexttxt.text = "+" + SingletonRefrencee.Instance.OnCollEnterEvents.bonusCounter;

        //play anim
        SingletonRefrencee.Instance.OnCollEnterEvents.DamageBonusAnim.SetTrigger("MonsterKilled");

        yield return SingletonRefrencee.Instance.delayEndOfFrame;

        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        SingletonRefrencee.Instance.OnCollEnterEvents.MonsterKills += 1;
        yield return SingletonRefrencee.Instance.delayEndOfFrame;






        deathCloud.SetActive(true);
        StartCoroutine(DeathDelay());
    }

    /// <summary>
    /// Waits 0.3 + 0.3 + 2 = 2.6s after the second crystal spray, then deactivates the whole bee
    /// object.
    /// </summary>
    IEnumerator DeathDelay()
    {
        StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.CrystalSpray(this.transform.position));
        yield return SingletonRefrencee.Instance.delay0point3s;
        yield return SingletonRefrencee.Instance.delay0point3s;
        yield return SingletonRefrencee.Instance.delay2s;
        this.gameObject.SetActive(false);
    }
}
