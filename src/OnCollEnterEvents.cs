using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The level's hub, on the player. Its Awake starts the level: it makes a new SingletonRefrencee,
/// fills it from the scene's references and the profile's skill levels, and lets it capture the
/// monsters, see-saws and death colliders. It keeps the hero's energy, health and skill points, the
/// kill and bonus counters, the checkpoints, the guides and HUD references, and the sound clips.
/// </summary>
public class OnCollEnterEvents : MonoBehaviour
{
    [Header("Scene references")]
    public GameObject LevelNameGO;
    public GameObject VisualChild;
    public ParticleSystem BhukBhuk;
    public ParticleSystem Residue;
    public AudioSource SpatialAudioSource, SpatialAudioSourceGems;

    [Header("Energy and health")]
    public float EvlelorEnergy;
    public float EnergyDissipateRate = 0.1f;
    public int EvlelorHealth;
    public int SkillPoints;
    [HideInInspector]
    public bool dead;
    [HideInInspector]
    public float RechargeRate;
    public Image EnergyBar;
    public Image HealthBar;
    public Animation EnergyLowAnim;

    [Header("Kills and bonus")]
    public Sprite[] barSprites;
    public int MonsterKills;
    public int bonusCounter;
    public TMP_Text MONSTERNAMETxt;
    public TMP_Text BonusTexttxt;
    public TMP_Text BonusTextMultiplier;
    public TMP_Text DilTextComponent;
    public Animator DamageBonusAnim;
    [HideInInspector]
    public TreantMovement TreantMoveMent;

    [Header("Checkpoints")]
    public List<Vector3> PositionOfAllCheckpoints = new List<Vector3>();
    [HideInInspector]
    public string cpxString, cpyString;
    public GameObject CustomCheckPointGO;
    [HideInInspector]
    public GameObject CrystalSpawn;

    [Header("Attack and crystals")]
    public GameObject LightAttackGO;
    public GameObject CrystalGO;
    public int CrystalsPerSpray = 5;

    [Header("Guides and HUD")]
    public Animator SkillTreeCanvasAnim;
    [HideInInspector]
    public bool QGTreeStarted;
    [HideInInspector]
    public bool TreeGuideDone;
    public GameObject AttackGuideAnim;
    public Animation CanvasFadeAnim;
    public Animation GemsValShow;
    public CanvasGroup CanvasGroupAnim;
    [HideInInspector]
    public Coroutine tempGemsHideCoro;
    public GameObject HandPointer;
    public GameObject GestureGuide;
    public GameObject Dil;
    public GameObject Shadow;
    [HideInInspector]
    public AudioLowPassFilter lowpass;
    public GameObject Squirkle;

    [Header("Sounds")]
    public AudioClip Aa;
    public AudioClip ButtonClickSFX;
    public AudioClip ERRORSFX;
    public AudioClip Evlelor_Long;
    public AudioClip MasterSkillSFX;
    public AudioClip MonsterDieBlast;
    public AudioClip ReviatlizeSFX;
    public AudioClip SkillTreeOpenSFX;
    public AudioClip Teleport_In;
    public AudioClip TwigsSFX;
    public AudioClip Vector_Jump_SFX;
    public AudioClip Vector_Spin;
    public AudioClip Vector_Start;
    public AudioClip Wind4;
    public AudioClip WoodenSFX;

    void Awake()
    {
        SingletonRefrencee.Init();
        SingletonRefrencee s = SingletonRefrencee.Instance;
        s.Player = gameObject;
        s.Camera = Camera.main;
        s.VisualChild = VisualChild;
        s.OnCollEnterEvents = this;
        s.PlatformerMotor2D = GetComponent<PlatformerMotor2D>();
        s.PlayerController2D = GetComponent<PlayerController2D>();
        s.CameraTracksPlayer = s.Camera.GetComponent<CameraTracksPlayer>();
        s.SkeletonAnimation = VisualChild.GetComponent<SkeletonAnimation>();
        s.SceneName = SceneManager.GetActiveScene().name;
        s.LevelNameGO = LevelNameGO;
        s.BhukBhuk = BhukBhuk;
        s.Residue = Residue;
        s.SpatialAudioSource = SpatialAudioSource;
        s.SpatialAudioSourceGems = SpatialAudioSourceGems;

        Dictionary<string, string> items = DesiPlayerPrefs.Instance.P1Items;
        s.AttackVal = DesiPlayerPrefs.Instance.IntParseFast(items["AttackVal"]);
        s.AttractorVal = DesiPlayerPrefs.Instance.IntParseFast(items["AttractorVal"]);
        s.DefenceVal = DesiPlayerPrefs.Instance.IntParseFast(items["DefenceVal"]);
        s.JumpVal = DesiPlayerPrefs.Instance.IntParseFast(items["JumpVal"]);
        s.RechargeVal = DesiPlayerPrefs.Instance.IntParseFast(items["RechargeVal"]);
        s.VectorJumpVal = DesiPlayerPrefs.Instance.IntParseFast(items["VectorJumpVal"]);
        SkillPoints = DesiPlayerPrefs.Instance.IntParseFast(items["SkillPoints"]);

        EvlelorEnergy = MaxEnergy();
        EvlelorHealth = DesiPlayerPrefs.Instance.es2data.TagExists("EvlelorHealth") ? DesiPlayerPrefs.Instance.es2data.Load<int>("EvlelorHealth") : 3 + s.RechargeVal;
        // The checkpoint tags of this level.
        cpxString = s.SceneName + "cpx";
        cpyString = s.SceneName + "cpy";
        // The skill-tree guide runs until its first purchase saves QGTree.
        TreeGuideDone = DesiPlayerPrefs.Instance.es2data.TagExists("QGTree");
        SetRechargeSpeed();

        s.Awake();
    }

    // The most energy the hero can hold: the profile's EvlelorEnergy.
    float MaxEnergy()
    {
        return float.Parse(DesiPlayerPrefs.Instance.P1Items["EvlelorEnergy"], CultureInfo.InvariantCulture);
    }

    void Update()
    {
        // Energy recharges over time up to the profile's maximum.
        if (!SingletonRefrencee.Instance.Paused && !dead && EvlelorEnergy < MaxEnergy())
        {
            EvlelorEnergy = Mathf.Min(EvlelorEnergy + RechargeRate * Time.deltaTime, MaxEnergy());
            if (EnergyBar != null)
            {
                EnergyBar.fillAmount = EvlelorEnergy / MaxEnergy();
            }
        }
    }

    /// <summary>
    /// The regeneration rate, in energy per second, grows with the recharge skill.
    /// </summary>
    public void SetRechargeSpeed()
    {
        RechargeRate = 0.05f * (1 + SingletonRefrencee.Instance.RechargeVal);
    }

    public void EnergyConsume(float amount)
    {
        EvlelorEnergy = Mathf.Clamp(EvlelorEnergy - amount, 0, MaxEnergy());
        if (EnergyBar != null)
        {
            EnergyBar.fillAmount = EvlelorEnergy / MaxEnergy();
        }
    }

    public void EvlelorDamage(int damage)
    {
        EvlelorHealth = Mathf.Max(EvlelorHealth - damage, 0);
        if (HealthBar != null)
        {
            HealthBar.fillAmount = EvlelorHealth / (3f + SingletonRefrencee.Instance.RechargeVal);
        }
        dead = EvlelorHealth == 0;
    }

    /// <summary>
    /// Low-energy feedback: the energy bar blinks and the error sound plays.
    /// </summary>
    public void EnergyKamHai()
    {
        EnergyLowAnim.Play("EnergyLow");
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(ERRORSFX, 1f);
        }
    }

    /// <summary>
    /// Low-energy feedback on an attack: as EnergyKamHai, and the attack button shakes.
    /// </summary>
    public void EnergyKamPikachu()
    {
        EnergyKamHai();
        Dil.GetComponent<Animator>().SetTrigger("EnergyKam");
    }

    /// <summary>
    /// Spends cost skill points when there are enough: 1 when bought, else 0.
    /// </summary>
    public int UnlockPurchaseSkill(int cost)
    {
        if (SkillPoints < cost)
        {
            return 0;
        }
        SkillPoints -= cost;
        DesiPlayerPrefs.Instance.P1Items["SkillPoints"] = SkillPoints.ToString();
        DilTextComponent.SetText(SkillPoints.ToString());
        return 1;
    }

    /// <summary>
    /// Runs once Unlockables has read the skill levels: the attack cost and the HUD's multiplier and
    /// skill points.
    /// </summary>
    public void LoadAfterSingleton()
    {
        EnergyDissipateRate = (float)SingletonRefrencee.Instance.AttackVal / (SingletonRefrencee.Instance.AttackVal * 10);
        BonusTextMultiplier.SetText("x" + SingletonRefrencee.Instance.AttackVal);
        DilTextComponent.SetText(SkillPoints.ToString());
    }

    /// <summary>
    /// One pulse of the skill button while teleport mode engages.
    /// </summary>
    public void TeleportEngagedAha()
    {
        Dil.GetComponent<Animator>().SetTrigger("TeleportAha");
    }

    /// <summary>
    /// The attack's cost and look: spends EnergyDissipateRate, plays the attack on the hero's
    /// second track and flashes the light at the target (at the hero when there is none).
    /// </summary>
    public IEnumerator LightAttack(Transform target)
    {
        EnergyConsume(EnergyDissipateRate);
        SingletonRefrencee.Instance.SkeletonAnimation.state.SetAnimation(1, "Attack", false);
        LightAttackGO.transform.position = target != null ? target.position : transform.position;
        LightAttackGO.SetActive(true);
        yield return SingletonRefrencee.Instance.delay0point5s;
        LightAttackGO.SetActive(false);
    }

    public IEnumerator LightAttackTWIG(Vector3 position)
    {
        EnergyConsume(EnergyDissipateRate);
        SingletonRefrencee.Instance.SkeletonAnimation.state.SetAnimation(1, "Attack", false);
        LightAttackGO.transform.position = position;
        LightAttackGO.SetActive(true);
        yield return SingletonRefrencee.Instance.delay0point5s;
        LightAttackGO.SetActive(false);
    }

    /// <summary>
    /// Drops crystals at the position, one every 0.05 s.
    /// </summary>
    public IEnumerator CrystalSpray(Vector3 position)
    {
        for (int i = 0; i < CrystalsPerSpray; i++)
        {
            CrystalSpawn = SimplePool.Spawn(CrystalGO, position, Quaternion.identity);
            yield return SingletonRefrencee.Instance.delay0point05s;
        }
    }

    /// <summary>
    /// Brings the Squirkle in at the level's end.
    /// </summary>
    public IEnumerator SquirkleEnter()
    {
        Squirkle.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// The engaged enemy has left the fight.
    /// </summary>
    public void treantExitMasterFunction()
    {
        TreantMoveMent = null;
    }

    /// <summary>
    /// Fades the level music out over a second once the boss is beaten.
    /// </summary>
    public void FadeOutDefeaatBossSong()
    {
        StartCoroutine(FadeOutSong(SingletonRefrencee.Instance.CameraTracksPlayer.CameraAudioSource));
    }

    IEnumerator FadeOutSong(AudioSource song)
    {
        while (song.volume > 0)
        {
            song.volume = Mathf.Max(song.volume - Time.deltaTime, 0);
            yield return null;
        }
        song.Stop();
    }
}
