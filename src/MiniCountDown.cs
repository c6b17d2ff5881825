/*
 * Runs a timed fruit-collecting round. StartwithDelay is the entry point: it sets the duration and
 * starts StartDelay and ScoreIncrementer. StartDelay plays the intro, unlocks the player and
 * starts CountDown, which calls itself once a second until the time is spent. MiniFinish then
 * freezes play and writes results to PlayerPrefs under fixed keys. It updates the saved high
 * score, coins, medal and skill points, saves and uploads the profile, and leaves through the
 * EMPTY scene with the fader aimed at FinishScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class MiniCountDown : MonoBehaviour
{
    public TextMeshProUGUI TotalFruitText;
    public TextMeshProUGUI CountDownTxt;

    /// <summary>
    /// Seconds left in the round; set to minutes*60 by StartwithDelay and reduced by one on each
    /// CountDown pass.
    /// </summary>
    private int TotalSeconds = 0;

    /// <summary>
    /// Round length in minutes. It keys the high score and scales the medal thresholds.
    /// </summary>
    private int ChosenDuration;

    private string concat;
      
    //Language Sprites
    [Header("TimesUp Sprites")]
    public Sprite[] TimesUpSprites;

    public Image EatSpriteRenderer;
    public Image TimesUpSpriteRenderer;


    public GameObject threeTwoOneGo;
    private Animation threeTwoOneGoAnim;


    public Animation GameObjectAnim;
    public GameObject POPUPLEVELPROMPT;
    private Animation POPUPLEVELPROMPTAnim;

    public AudioClip TimesUP;


    private string concatHighScoreFruits;
    //SceneName+"dur"+Duration(min)

    

    public AudioClip GO321;

    public GameObject CanvasParent;


    /// <summary>
    /// Each pass waits one second before decrementing, so a 3-minute round first shows 2:59 one
    /// second after it starts.
    /// </summary>
    private IEnumerator CountDown()
    {

        yield return SingletonRefrencee.Instance.delay1s;

        TotalSeconds--;

        
        // The minute prefix comes from range checks. Only exactly 180 yields "3:", so the text is
        // formatted for rounds of up to three minutes.
        if (TotalSeconds == 180)
        {
            concat = "3:";
        }
        else if (TotalSeconds >= 120)
        {
            concat = "2:";
        }
        else if (TotalSeconds >= 60)
        {
            concat = "1:";
        }
        else
        {
            concat = "0:";
        }
       

        // Pads single-digit seconds. For example, 125 gets the prefix "2:", and 125%60 is 5, which
        // is under 10, so "0" is appended and the text reads "2:05".
        if (TotalSeconds%60 < 10)
            concat = string.Format("{0}{1}", concat, "0");


        CountDownTxt.text = string.Format("{0}{1}", concat,TotalSeconds % 60);


        // The coroutine restarts itself rather than looping. When it reaches zero it hands off to
        // MiniFinish exactly once.
        if (TotalSeconds > 0)
        {
            StartCoroutine(CountDown());
        }
        else
        {
            StartCoroutine(MiniFinish());
        }
    }

    /// <summary>
    /// Ends the round. It stops the player and plays the teleport-out effects, then records results
    /// and loads the next scene; the two awaits let the animations and fade start first.
    /// </summary>
    private IEnumerator MiniFinish()
    {

        // Sound plays only when no SFX tag is saved.
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(TimesUP, 0.35f);
        }

        threeTwoOneGoAnim.Play("MiniTimesUp");

        SingletonRefrencee.Instance.EndScreen = true;
        SingletonRefrencee.Instance.PlayerController2D.enabled = false;
        SingletonRefrencee.Instance.PlatformerMotor2D.normalizedXMovement = 0f;
        
        yield return SingletonRefrencee.Instance.delay1s;
        SingletonRefrencee.Instance.PlayerController2D.SkeletonContainerAnim.Play("TeleportIn");

        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(SingletonRefrencee.Instance.OnCollEnterEvents.Teleport_In, 0.5f);
        }

        SingletonRefrencee.Instance.Paused = true;
        Fading.Instance.BeginFadeToFinishScreen();

        yield return SingletonRefrencee.Instance.delay0point5s;

        //Fruits Gained
        PlayerPrefs.SetInt("ORANGE", SingletonRefrencee.Instance.Oranges);
        PlayerPrefs.SetInt("PERSIMMON", SingletonRefrencee.Instance.Persemones);
        PlayerPrefs.SetInt("BLACKBERRY", SingletonRefrencee.Instance.Blackberries);
        PlayerPrefs.SetInt("APPLE", SingletonRefrencee.Instance.Apples);
        PlayerPrefs.SetInt("WATERMELON", SingletonRefrencee.Instance.Watermelons);
        PlayerPrefs.SetInt("GAIAMELON", SingletonRefrencee.Instance.Gaiamelons);

        //High Score
        //SceneName+"dur"+Duration(min)
        concatHighScoreFruits = SingletonRefrencee.Instance.SceneName + "dur" + ChosenDuration;


        // The high score flag must be decided before the record is saved below. It is set when no
        // record exists or when the total ties or beats it. If the save came first, the comparison
        // would run against the new value.
        if (DesiPlayerPrefs.Instance.es2data.TagExists(concatHighScoreFruits))
        {
            if (SingletonRefrencee.Instance.TotalFruitsCollected >= DesiPlayerPrefs.Instance.es2data.Load<int>(concatHighScoreFruits))
            {
                PlayerPrefs.SetInt("HIGHSCORE", 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("HIGHSCORE", 1);
        }


        PlayerPrefs.SetInt("TOTALFRUITS", SingletonRefrencee.Instance.TotalFruitsCollected);

        //Save Highscore
        if (DesiPlayerPrefs.Instance.es2data.TagExists(concatHighScoreFruits)) {
            // A strict comparison means a tie leaves the stored record unchanged, while the flag
            // above still reports it.
            if (SingletonRefrencee.Instance.TotalFruitsCollected > DesiPlayerPrefs.Instance.es2data.Load<int>(concatHighScoreFruits))
            {
                DesiPlayerPrefs.Instance.es2data.Add(concatHighScoreFruits, SingletonRefrencee.Instance.TotalFruitsCollected);
            }
        }
        else
            DesiPlayerPrefs.Instance.es2data.Add(concatHighScoreFruits, SingletonRefrencee.Instance.TotalFruitsCollected);

		
		//Do not delete this

        var EvlelorCoins = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
        PlayerPrefs.SetInt("OldEvlelorCoins", EvlelorCoins);

      
        // Coins are one per started hundred fruits, capped at 40. For example, 250 fruits gives
        // ceil(2.5) = 3, and 5000 fruits gives 50, clamped to 40.
        int achievedCoins = Mathf.Clamp(Mathf.CeilToInt(SingletonRefrencee.Instance.TotalFruitsCollected / 100f), 0, 40);

        DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"] = (EvlelorCoins + achievedCoins).ToString();

        PlayerPrefs.SetInt("EvlelorCoinsGained", achievedCoins);

        // Medal thresholds scale with the duration. For a 2-minute round, 1400 or more earns medal
        // 3 and 50 skill points, and 1000 or more earns medal 2 and 30. Anything less earns medal
        // 1 and 20.
        if (SingletonRefrencee.Instance.TotalFruitsCollected >= (700*ChosenDuration))
        {
            DesiPlayerPrefs.Instance.es2data.Add(SingletonRefrencee.Instance.SceneName + "MEDAL", 3);
            int num = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["SkillPoints"]) + 50;


            PlayerPrefs.SetInt("SKATEND", 50);

            DesiPlayerPrefs.Instance.P1Items["SkillPoints"] = num.ToString();

        }
        else if (SingletonRefrencee.Instance.TotalFruitsCollected >= (500*ChosenDuration))
        {
            DesiPlayerPrefs.Instance.es2data.Add(SingletonRefrencee.Instance.SceneName + "MEDAL", 2);
            int num = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["SkillPoints"]) + 30;

            PlayerPrefs.SetInt("SKATEND", 30);

            DesiPlayerPrefs.Instance.P1Items["SkillPoints"] = num.ToString();
        }
        else
        {
            DesiPlayerPrefs.Instance.es2data.Add(SingletonRefrencee.Instance.SceneName + "MEDAL", 1);

            int num = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["SkillPoints"]) + 20;


            PlayerPrefs.SetInt("SKATEND", 20);

            DesiPlayerPrefs.Instance.P1Items["SkillPoints"] = num.ToString();
        }



        // Both saves run before the upload and before the scene change, so the new coins, skill
        // points and medal are stored first.
        DesiPlayerPrefs.Instance.SaveES2Data();
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        DesiPlayerPrefs.Instance.UploadData();
        Fading.Instance.SceneName = "FinishScreen";

        SceneManager.LoadScene("EMPTY");
    }

    /// <summary>
    /// Waits briefly, then plays the 3-2-1 animation and sound. Two seconds later it restores the
    /// pause button and re-enables the player, clears the end and pause flags, and begins the
    /// countdown.
    /// </summary>
    private IEnumerator StartDelay()
    {
        yield return SingletonRefrencee.Instance.delay0point35s;
        threeTwoOneGoAnim.Play("321eat");

        DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(GO321, 1f);

        yield return new WaitForSeconds(2f);

        SingletonRefrencee.Instance.CameraTracksPlayer.PauseButton.SetActive(true);

        GameObjectAnim.Play("GameObjectMINIL1");

        SingletonRefrencee.Instance.PlayerController2D.enabled = true;
        SingletonRefrencee.Instance.EndScreen = false;
        SingletonRefrencee.Instance.Paused = false;

        StartCoroutine(CountDown());

    }

    /// <summary>
    /// Refreshes the fruit total every 0.1 s for as long as this object runs. It shows "+N" for
    /// positive totals and blank text otherwise.
    /// </summary>
    private IEnumerator ScoreIncrementer()
    {
        yield return SingletonRefrencee.Instance.delay0point1s;

        if (SingletonRefrencee.Instance.TotalFruitsCollected > 0)
        {
            TotalFruitText.text = string.Format("{0}{1}", "+",SingletonRefrencee.Instance.TotalFruitsCollected);
        }
        else
        {
            TotalFruitText.text = string.Empty;
        }

        StartCoroutine(ScoreIncrementer());
    }

    /// <summary>
    /// The pause button stays hidden until StartDelay finishes. The times-up sprite is loaded with
    /// the stored language before Spanish is remapped, so the Portuguese remap applies only to the
    /// eat sprite.
    /// </summary>
    void Start()
    {
        SingletonRefrencee.Instance.CameraTracksPlayer.PauseButton.SetActive(false);

        threeTwoOneGoAnim = threeTwoOneGo.GetComponent<Animation>();

        string currentLanguage = PlayerPrefs.GetString("Language");

        POPUPLEVELPROMPTAnim = POPUPLEVELPROMPT.GetComponent<Animation>();

        //TimesUp
        TimesUpSpriteRenderer.sprite = Resources.LoadAsync<Sprite>("Images/Shared/localization/timesup/" + currentLanguage).asset as Sprite;

        if(currentLanguage == "Spanish")
        {
            currentLanguage = "Portuguese";
        }

        //EAT
        EatSpriteRenderer.sprite = Resources.LoadAsync<Sprite>("Images/Shared/localization/eat/" + currentLanguage).asset as Sprite;
        POPUPLEVELPROMPTAnim.gameObject.SetActive(true);
    }


    /// <summary>
    /// Called with the chosen minutes. For example, 3 shows "3:00" and sets TotalSeconds to 180.
    /// The player stays disabled until StartDelay re-enables it.
    /// </summary>
    public void StartwithDelay(int minutes)
    {
        SingletonRefrencee.Instance.PlayerController2D.enabled = false;

        POPUPLEVELPROMPTAnim.Play("FruitsStartPopUpRev");

        CountDownTxt.text = string.Format("{0}{1}", minutes, ":00");

        TotalSeconds = minutes *60;

        ChosenDuration = minutes;


        StartCoroutine(StartDelay());

        StartCoroutine(ScoreIncrementer());
    }
}
