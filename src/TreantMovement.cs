/*
 * Runs one monster's life. Start wires up child components, picks a movement controller, sets boss
 * health from the scene name and recolours ghost variants. Callers start Damage as a coroutine for
 * each hit: it subtracts the damage plus the shared attack bonus, picks a health-bar sprite by
 * quarter of starting health, shows the bar with a timed hide, and on reaching zero starts
 * EnemyDie once. EnemyDie records the kill in the shared singleton, stops motion and effects, and
 * shows the name and bonus, then DeathDelay deactivates the parent. tempCo, barIsOn and isDed
 * coordinate these overlapping coroutines.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TreantMovement : MonoBehaviour
{
    /// <summary>
    /// Health at the end of Start, used as the base for the health-bar quarter thresholds in
    /// Damage.
    /// </summary>
    [HideInInspector]
    public int originalHealth;
    [HideInInspector]
    public SpriteRenderer healthBarSprite;
    private Animation EnemyHealthBarAnim;
    private Animation TextAnim;
    [HideInInspector]
    public CircleCollider2D CircleCollider2D;
    [HideInInspector]
    public TMPro.TextMeshPro TextAboveTxt;
    [HideInInspector]
    public Animator TranslateAnim, TREANTANIM;

    [HideInInspector]
    public string nameMonster;

    /// <summary>
    /// Ghost colour variants. If both are set, Black is applied and Green is ignored.
    /// </summary>
    public bool Green, Black;

    [Header("----GHOST VARIANTS----")]
    public Color OrangeColor;
    [Header("----GHOST VARIANTS----")]
    public Color GreenColor;
    private Color BlackColor = new Color(0, 0, 0);

    public SpriteRenderer Shadow, Halo;
    public ParticleSystem Confetti, BlastArrows, Chingaari;
    [HideInInspector]
    public ParticleSystem Chingaari2;
    [HideInInspector]
    public ParticleSystem Chimgaari3;
    [HideInInspector]
    public ParticleSystem Chingaari4;

    /// <summary>
    /// ShortMove takes precedence over Startionary when Start picks the parent's movement
    /// controller.
    /// </summary>
    public bool ShortMove;
    public bool Startionary;
    
    public RuntimeAnimatorController ShortController;
    public RuntimeAnimatorController StationaryController;

    public Renderer MonstRend;

    /// <summary>
    /// Default health, replaced in Start when Squirkle is assigned.
    /// </summary>
    public int health = 80;

    /// <summary>
    /// The running BarDelay coroutine, kept so a new hit or death can stop a pending hide.
    /// </summary>
    private Coroutine tempCo;

    /// <summary>
    /// barIsOn stops a second show while the bar is visible. isDed makes sure death starts only
    /// once.
    /// </summary>
    [HideInInspector]
    public bool barIsOn, isDed;
    public GameObject Squirkle;

    void Start()
    {
        // The monster kind (Ghost, Magma, Spider, FOX...) is read from its object name.
        nameMonster = name;
        

        // Only monsters with a Squirkle get health scaled by the number between 'L' and 'a' in the
        // scene name, clamped to 60–240. For example, "L1" gives 60 and a level of 5 would give
        // 300, clamped to 240.
        if(Squirkle != null)
        {
            health = Mathf.Clamp(60 * DesiPlayerPrefs.Instance.IntParseFast(Fading.Instance.SceneName.Split('L')[1].Split('a')[0]), 60, 240);
        }

        // Captured after the scaling above, so the bar thresholds follow the scaled value.
        originalHealth = health;

        CircleCollider2D = GetComponent<CircleCollider2D>();
        TextAboveTxt = transform.transform.Find("GameObject").Find("TEXTPARENT").GetChild(0).GetComponent<TMPro.TextMeshPro>();


        healthBarSprite = transform.transform.Find("GameObject").Find("enemyhealthbar_0").GetComponent<SpriteRenderer>();
        EnemyHealthBarAnim = healthBarSprite.GetComponent<Animation>();
        // Resets the bar parent's scale to 1 so every monster's bar starts at full size.
        healthBarSprite.transform.parent.transform.localScale = new Vector3(1, 1, 1);

        TextAnim = TextAboveTxt.GetComponent<Animation>();

        // The Animator on the parent moves the whole monster. Its "Speed" float is set to 0 or 1
        // elsewhere to pause or resume the movement.
        TranslateAnim = transform.parent.GetComponent<Animator>();
        TREANTANIM = transform.transform.Find("ROT2").GetChild(0).GetChild(0).GetComponent<Animator>();
        MonstRend = TREANTANIM.transform.GetChild(0).GetComponent<Renderer>();

        // If neither flag is set, the parent keeps the controller it already has.
        if (ShortMove)
        {
            TranslateAnim.runtimeAnimatorController = ShortController;
        }
        else if (Startionary)
        {
            TranslateAnim.runtimeAnimatorController = StationaryController;
        }


        // The three optional particle systems are looked up only when ExplosionRings3 exists.
        // EnemyDie switches off their emission and ResetChingaari2 switches it back on.
        Transform explosionRings = transform.Find("ExplosionRings3");
        if(explosionRings != null)
        {
            if(explosionRings.GetChild(0) != null)
                Chingaari2 = explosionRings.GetChild(0).GetComponent<ParticleSystem>();
            if (transform.Find("GhostRedLighnting") != null)
                Chimgaari3 = transform.Find("GhostRedLighnting").GetComponent<ParticleSystem>();
            if (transform.Find("Particle System") != null)
                Chingaari4 = transform.Find("Particle System").GetComponent<ParticleSystem>();

        }

        // Matches any name containing "host". EnemyDie later checks for "Ghost" when it picks the
        // display name.
        if (nameMonster.Contains("host"))
        {
            if (Black)
            {
                SkinnedMeshRenderer myMeshRend = TREANTANIM.transform.Find("Toon Ghost").GetComponent<SkinnedMeshRenderer>();
                myMeshRend.material = Resources.Load<Material>("Materials/ToonGhostBlack");

                Shadow.color = new Color(0, 0, 0, 0.5f);
                // MainModule is a struct that points at the particle system, so setting startColor
                // on the copy changes the system itself.
                var Settings = Confetti.main;
                Settings.startColor = BlackColor;
                if (BlastArrows != null)
                {
                    Settings = BlastArrows.main;
                    Settings.startColor = OrangeColor;
                }
                if (Chingaari != null)
                {
                    Settings = Chingaari.main;
                    Settings.startColor = OrangeColor;
                }
                Halo.enabled = false;
                // Clearing Halo makes the null check in EnemyDie skip it.
                Halo = null;
            }
            else if (Green)
            {
                SkinnedMeshRenderer myMeshRend = TREANTANIM.transform.Find("Toon Ghost").GetComponent<SkinnedMeshRenderer>();
                myMeshRend.material = Resources.Load<Material>("Materials/Toon Ghost-Green");

                Shadow.color = new Color(GreenColor.r, GreenColor.g, GreenColor.b, 0.5f);
                var Settings = Confetti.main;
                Settings.startColor = GreenColor;
                if (BlastArrows != null)
                {
                    Settings = BlastArrows.main;
                    Settings.startColor = GreenColor;
                }
                if (Chingaari != null)
                {
                    Settings = Chingaari.main;
                    Settings.startColor = GreenColor;
                }
            }
        }
        // Confetti stays hidden until EnemyDie moves it to the monster and turns it on.
        if (Confetti.gameObject.activeSelf)
            Confetti.gameObject.SetActive(false);
    }


    public IEnumerator Damage(int i)
    {
        // The shared AttackVal is added to every hit, and the same total is shown negated above
        // the monster.
        health = health - (i + SingletonRefrencee.Instance.AttackVal);
        TextAboveTxt.text = (-(i + SingletonRefrencee.Instance.AttackVal)).ToString();
        // The checks run from the lowest band upward, so the lowest matching band wins. All
        // thresholds use integer division.
        if (health <= originalHealth / 4)
        {
            if (healthBarSprite.sprite != SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[3])
            {
                healthBarSprite.sprite = SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[3];
            }
        }
        else
        {
            if (health <= originalHealth / 2)
            {
                if (healthBarSprite.sprite != SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[2])
                {
                    healthBarSprite.sprite = SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[2];
                }
            }
            else
            {
                // With originalHealth 80, the thresholds are 20, 40 and 60. A hit of 10 with
                // AttackVal 15 takes health from 80 to 55, which selects barSprites[1].
                if (health <= (3 * (originalHealth / 4)))
                {
                    if (healthBarSprite.sprite != SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[1])
                    {
                        healthBarSprite.sprite = SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[1];
                    }
                }
                else
                {
                    if (healthBarSprite.sprite != SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[0])
                    {
                        healthBarSprite.sprite = SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[0];
                    }
                }
            }
        }
        // Stops any pending hide so the bar is not hidden mid-show; the bar is shown again below
        // and a new timer hides it.
        if (tempCo != null)
        {
            StopCoroutine(tempCo);
            barIsOn = false;
        }
        // Waits before the effects and death check; a second hit in this window can also reach
        // zero, but only the first to see it starts death.
        yield return SingletonRefrencee.Instance.delay0point1s;
        // Effects play only after the delay, so the damage text and spray come slightly after the
        // hit.
        StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.CrystalSpray(transform.position));
        TextAnim.Play("damageTextShow");
        // A dead monster never shows its bar again, even when an earlier hit's coroutine reaches
        // this point.
        if (barIsOn == false && isDed == false)
        {
            EnemyHealthBarAnim.Play("healthbarshow");
            barIsOn = true;
            tempCo = StartCoroutine(BarDelay());
        }
        // health may already be below zero from several hits. isDed lets only one coroutine start
        // the death sequence.
        if (health <= 0 && isDed == false)
        {
            healthBarSprite.sprite = null;
            isDed = true;
            StartCoroutine(EnemyDie());
        }
    }

    /// <summary>
    /// Waits 0.2 s, then sets both damage triggers on the monster's own Animator.
    /// </summary>
    IEnumerator EnemyFlinch()
    {
        yield return SingletonRefrencee.Instance.delay0point2s;
        TREANTANIM.SetTrigger("Take Damage");
        TREANTANIM.SetTrigger("Take Damage2");
    }

    /// <summary>
    /// Hides the bar 2 s after it was shown and clears barIsOn, so the next hit can show it again.
    /// </summary>
    IEnumerator BarDelay()
    {
        yield return SingletonRefrencee.Instance.delay2s;
        EnemyHealthBarAnim.Play("healthbarhide");
        barIsOn = false;
    }

    /// <summary>
    /// Turns back on the emission that EnemyDie switched off, and puts the bar on its lowest-health
    /// sprite.
    /// </summary>
    public void ResetChingaari2()
    {
        if (Chingaari2 != null)
        {
            var Sett = Chingaari2.emission;
            Sett.enabled = true;
        }
        if (Chimgaari3 != null)
        {
            var Sett = Chimgaari3.emission;
            Sett.enabled = true;
        }
        if (Chingaari4 != null)
        {
            var Sett = Chingaari4.emission;
            Sett.enabled = true;
        }
        if (healthBarSprite.sprite != SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[3])
        {
            healthBarSprite.sprite = SingletonRefrencee.Instance.OnCollEnterEvents.barSprites[3];
        }
    }

    /// <summary>
    /// Started once from Damage when isDed is set.
    /// </summary>
    public IEnumerator EnemyDie()
    {
        // Taking the collider out of the auto-attack list stops it being targeted after death.
        if (SingletonRefrencee.Instance.AutoAttackTriggerEnter.MonstersInAttackCircle.Contains(CircleCollider2D))
            SingletonRefrencee.Instance.AutoAttackTriggerEnter.MonstersInAttackCircle.Remove(CircleCollider2D);
        // Stops a pending bar hide. The bar sprite is disabled below anyway.
        if (tempCo != null)
        {
            StopCoroutine(tempCo);
        }
        // Records the parent object in the shared kill list and adds 5 to the shared bonus
        // counter, which is shown below as "+N".
        SingletonRefrencee.Instance.MonstersKilled.Add(transform.parent.gameObject);
        SingletonRefrencee.Instance.OnCollEnterEvents.MonsterKills++;
        healthBarSprite.enabled = false;
        SingletonRefrencee.Instance.OnCollEnterEvents.bonusCounter += 5;
        TranslateAnim.SetFloat("Speed", 0);
        if (Halo != null)
            Halo.enabled = false;
        CircleCollider2D.enabled = false;
        // The death blast plays only when no "SFX" tag is stored.
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.MonsterDieBlast, 1);
        if (Chingaari2 != null)
        {
            var Sett = Chingaari2.emission;
            Sett.enabled = false;
        }
        if (Chimgaari3 != null)
        {
            var Sett = Chimgaari3.emission;
            Sett.enabled = false;
        }
        if (Chingaari4 != null)
        {
            var Sett = Chingaari4.emission;
            Sett.enabled = false;
        }

        // Sets the parent's death animation, then calls the shared exit handler.
        TranslateAnim.SetTrigger("DeathOut");
        SingletonRefrencee.Instance.OnCollEnterEvents.treantExitMasterFunction();
        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        // The first matching kind sets the shown name, checked in this order: Magma, Ghost, layer
        // 28, Spider, FOX. A monster matching none of them leaves the previous name in place.
        if (nameMonster.Contains("Magma"))
        {
            SingletonRefrencee.Instance.OnCollEnterEvents.MONSTERNAMETxt.text = LanguageManager.Instance.LMan.getString("MAGMA");
        }
        else
        {
            if (nameMonster.Contains("Ghost"))
            {
                SingletonRefrencee.Instance.OnCollEnterEvents.MONSTERNAMETxt.text = LanguageManager.Instance.LMan.getString("GHOST");
            }
            else
            {
                if (gameObject.layer == 28)
                {
                    SingletonRefrencee.Instance.OnCollEnterEvents.MONSTERNAMETxt.text = LanguageManager.Instance.LMan.getString("TREANTGUARD");
                }
                else if (nameMonster.Contains("Spider"))
                {
                    SingletonRefrencee.Instance.OnCollEnterEvents.MONSTERNAMETxt.text = LanguageManager.Instance.LMan.getString("ORBSPIDER");
                }
                else if (nameMonster.Contains("FOX"))
                {
                    SingletonRefrencee.Instance.OnCollEnterEvents.MONSTERNAMETxt.text = LanguageManager.Instance.LMan.getString("WEREWOLF");
                }
            }
        }
        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        SingletonRefrencee.Instance.OnCollEnterEvents.BonusTexttxt.text = "+" + SingletonRefrencee.Instance.OnCollEnterEvents.bonusCounter;
        SingletonRefrencee.Instance.OnCollEnterEvents.DamageBonusAnim.SetTrigger("MonsterKilled");
        // Moves the confetti to the monster before turning it on, so the burst appears where it
        // died.
        Confetti.transform.position = transform.position;
        Confetti.gameObject.SetActive(true);
        StartCoroutine(DeathDelay());
        yield return SingletonRefrencee.Instance.delayEndOfFrame;
        // Only monsters with a Squirkle activate it and fade the boss song. In scene "L1" they
        // also turn on its tutorial.
        if (Squirkle != null)
        {
            Squirkle.SetActive(true);
            SingletonRefrencee.Instance.OnCollEnterEvents.FadeOutDefeaatBossSong();
            if (Fading.Instance.SceneName == "L1")
            {
                Squirkle.GetComponent<SquirkleTut>().Tut.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Pauses the parent's movement for 0.3 s and resumes it only if the monster is still alive, so
    /// a dead monster stays stopped.
    /// </summary>
    public IEnumerator TreantOnTap()
    {
        TranslateAnim.SetFloat("Speed", 0);
        yield return SingletonRefrencee.Instance.delay0point3s;
        if (health > 0)
        {
            TranslateAnim.SetFloat("Speed", 1);
        }
    }

    /// <summary>
    /// Waits 0.3 + 0.3 + 2 = 2.6 s so the death effects can play, then deactivates the parent.
    /// </summary>
    IEnumerator DeathDelay()
    {
        TranslateAnim.SetFloat("Speed", 0);
        StartCoroutine(SingletonRefrencee.Instance.OnCollEnterEvents.CrystalSpray(transform.position));
        // Clears the shared TreantMoveMent reference.
        SingletonRefrencee.Instance.OnCollEnterEvents.TreantMoveMent = null;
        yield return SingletonRefrencee.Instance.delay0point3s;
        yield return SingletonRefrencee.Instance.delay0point3s;
        yield return SingletonRefrencee.Instance.delay2s;
        transform.parent.gameObject.SetActive(false);
    }
}
