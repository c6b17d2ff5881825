/*
 * Drives part of the home screen: cloud save upload and download buttons, gift display, the
 * first-run tutorial, the inventory slide-in and the layout of the inventory strip. Most work goes
 * through the DesiPlayerPrefs singleton, which holds the save data (es2data, P1Items) and the
 * cloud save routines, and through HomeScreenEvlelorTouch, which supplies item sprites and idle
 * actions. Timed sequences run as coroutines that yield the cached WaitForSeconds fields instead
 * of allocating new ones. LerpHomeCoro holds the one home-to-inventory transition, so
 * InventorySlide stops the running one before it starts another. InventorySetter rebuilds the item
 * strip from the saved items each time it is called and then calls ShopApplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using System.Linq;
using System;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase.Auth;
using Firebase;
using UnityEngine.Purchasing;
using ES2Types;
using Firebase.Database;
using Firebase.Analytics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class HomeScreenFuel : MonoBehaviour
{
    public Animation CloudSync;
    public GameObject ButterflyHS;
    public GameObject HSMain;
    public Animation Hello;
    public Animation Yummy;
    public Animation EvlelorHungry;
    public AudioSource JungleAmbience;
    public TextMeshPro[] FruitsNamesSlider;
    /// <summary>
    /// Progress timer for a home lerp; InventorySlide sets it to 5 when it stops LerpHomeCoro
    /// early.
    /// </summary>
    float elapsedTime2 = 0f;
    public SpriteRenderer GiftSpriteRenderer;
    public GameObject FBGrass, TwitterGrass, FBLikeGrass, ReviewAppGrass,LogoFire;
    public Animation FruitsUnlockedAnim;
    public Animation TutNext;
    public Animation TutPopUp;
    public Transform ArrowTUT;
    /// <summary>
    /// Set to true by TUTNext when the tutorial moves on.
    /// </summary>
    [HideInInspector]public bool TUTMODE;
    public AudioClip LvlClick;
    public GameObject[] LocksFruitsSidebar;
    public GameObject[] RUBYQUANTIYFRUITSSidebar;
    public TextMeshProUGUI GemsQuanityTxtUGUI;
    public GameObject HIGHSCORE1, HIGHSCORE2, HIGHSCORE3, PROGRESS1, PREOGRESS2, L1LOCK1, L1LOCK2, L1LOCK3, PEGASUSCELEBL1;
    public Color Brown;
    public Animation Inventory;
    public SpriteRenderer doSauCoinsBG;
    public TextMeshPro DoSauCoinsText;
    public SpriteRenderer ComingSoon;
    public Sprite[] ComingSoonSprites;
    public SpriteRenderer[] Adventures, Of, Evlelor, asLes;
    public Animation CoinBuyMoreAnim;
    public Animation GemsBuyMoreAnim;
    public GameObject ExchGems1;
    public GameObject ExchGems2;
    public TextMeshProUGUI DisplayName;
    public TextMeshProUGUI DisplayEmail;
    public Image ProfilePic;
    string secretKey = "YOUR_SECRET_KEY";
    public string addScoreURL = "http://game-scores.example/scores.php?";
    public RectTransform[] ScaleChange;
    string starTag;
    public bool useOfArrow;
    [HideInInspector] public bool homeBool = true;
    public bool HomeScreenRightNow = false;
    [HideInInspector]
    public HomeScreenEvlelorTouch HomeScreenEvlelorTouch;
    public GameObject EvlelorStore;
    public Button StoreButton;
    public ScrollRect ScrollRectShop;
    public ScrollRect MapRect;
    public GameObject PremiumAnnoyLogo;
    public Color32 PathTraversed;
    public SpriteRenderer[] Paths;
    [HideInInspector] public SlideSideBars SlideSideBars;
    public GameObject[] ColorObjects;
    float pageDistance = 15.6f;
    float velocityfloat;
    float speed = 0.4f;
    Vector2 velocity = Vector2.zero;
    [HideInInspector] public float refFloat;
    [HideInInspector] public bool settingsBool, levelsBool, doneCheck, aboutBool, tryingLogin;
    public Camera Camera;
    public GameObject GPGMenu, SettingsMenu;
    public GameObject CANVASMAINGPG, CANVASLeader, ScrollSnap, GPGButton, ErrorGlow;
    Animation CANVASMAINGPGANIM;
    Animation CANVASLeaderANIM;
    GameObject LoaderFamily;
    public GameObject HomeScreenConcept, Clouds;
    public Animation BGZoomOut;
    public GameObject Home;
    [HideInInspector]
    public ScrollSnapRect ScrollSnapRect;
    [Header("LevelPegasus")]
    public Sprite[] CrownSprites;
    [HideInInspector]
    public GameObject[] LevelCircleGraphic;
    public Sprite[] GoldenCircles;
    int LastCheckpoint;
    public TextMeshProUGUI CoinsText1, CoinsText2, CoinsText3;
    int EvlelorCoins;
    public Animation LogoAnim;
    [HideInInspector] public bool inventoryIn;
    [HideInInspector]
    public SlideBottomBars SlideBottomBars;
    [HideInInspector]
    public Coroutine LerpHomeCoro;
    public TextMeshProUGUI InvNoti;
    public TextMeshProUGUI StoreNoti;
    public GameObject Prod1Inventory;
    public Sprite CrownSprite;
    public Transform parent;


    [Space, Header("PROFILE RELATED STUFF")]
    public TMP_InputField ENTERTEXT, ENTERTEXT2, ENTERTEXT3;
    public TextMeshProUGUI ProfileHS;
    public Animation ProCreatedAnim2, PopUpProfilesWindow, EditSuccessAnim;
    public TextMeshProUGUI CreatedProfileName2, CreatedProfileName3;
    public RectTransform listProfilesScrollRecttCont;
    int peecheJaChukaHai;
    public TextMeshProUGUI DoneBTN, CoinsText4;
    public Transform PopupContent;
    public GameObject NOACCTEXT, WRONGPASSOWRDTXT;
    public GameObject SIGNOUTTXT, ProfileListTemplate, CloseButton;
    string PidToLoadOrCancel, editablePid, editablePtemp;
    public TextMeshProUGUI AlreadyExistsEdit;
    public TextMeshProUGUI AlreadyExistsCreate;
    public Animation ProfilesSlideAnim;

    public GameObject CreatedGO, EditDoneGO, GO, GO1;

    [HideInInspector]
    Animation PegasusAnim;

    int tempCrownVal;

    public GameObject LevelPrefabDynamic;
    public Transform _container;
    public Sprite[] lvlImages;
    public Sprite[] ChapterImages;

    [Space]
    public GameObject LoaderFamilyFirstEnable;

    [Space, Header("INTRO STUFF")]
    public SkeletonAnimation INTROEvlelorHSAnimation;
    public Animator INTROAnim;
    public Animator ParentMapFX;
    public Color32 WHITELOCK, YELLOWLOCK;
    public AnimationClip PegasusAnimClip;
    public Color PegasusCelebGold, PegasusCelebSilver, PegasusCelebBronze;
    public AudioClip Firecracker;

    [HideInInspector]
    public Animation HomeAnim;
    Coroutine TempCo, TempCo2;
    public Animation INTROENDBGAnim;
    public ButterflyMovement ButterflyMovement;
    public GameObject[] EvlelorResidue;
    public GraphicRaycaster HSCanvasRaycaster;
	public GameObject ExclamationFlap;

    public GameObject doSauGEMS;
    public TextMeshProUGUI GemsText1, GemsText3;
    public TextMeshPro GemsText2, DoSauGemsText;
    public Animation PopUpHSAnim;
    public GameObject SUREDELETE, SURESWITCH, ALREADY, PLEASESIGNIN, ALREADYEXISTS, CANNOTCONTACT;
    public GameObject EMAILREQ;
    public AudioSource AudioSourceIntro;
    public Transform GemBringer;
    int gemslidefixer;
    public TextMeshPro GemsTMP2;

    public GameObject BubbleEvlelor;
    public GameObject Clicker2;
    public Animation FruitsPanelAnim;
    public GameObject dosauCOINS;
    public Animator LOGINPARENTANIMATOR;
    public GameObject EMAILSIGNINBOX, EMAILSIGNUPBOX;
    string signuporsignin;
    public GameObject SignUpwithtxt, SignInwithtxt;
    public TMP_InputField ENTEREMAILCREATE, ENTERNAMECREATE, ENTERPASSWORDCREATE;
    public TMP_InputField FOURDIGITCODE;
    public TMP_InputField ENTEREMAILCREATE2, ENTERPASSWORDCREATE2;
    string VerificationCode;
    public Animation VerificationnPopUp;
    public TextMeshProUGUI Mail;
    public GameObject ImageLoading2;
    public bool disableEscapebutton;
    bool GPGActivated = false;
    public Animation VerificationDone, SignInWindowAnim;
    public GameObject LoginParent;
    string inputsaved;
    [Header("FRUITSLOCKED")]
    public GameObject FruitsLocked;
    [Header("ENTERCOUPONCODE")]
    public GameObject CouponPrompt;
    [Header("WATCHADPROMPT")]
    public GameObject WatchAdPrompt;
    [Header("INVITEFRIENDSTOUNLOCK")]
    public GameObject InviteFriendsToUnlock;
    [Header("ITEMALREADYPURCHSED")]
    public GameObject ItemAlreadyPurchasedPopUp;
    [Header("NOTENOUGHCOINS")]
    public GameObject NotEnoughCoins;
    [Header("SHOPCONFIRM")]
    public GameObject ShopConfirm;
    [Header("WISHCONTINUEPROMPT")]
    public GameObject WishContinue;
    [Header("WISHBEGINPROMPT")]
    public GameObject PopUpConfirmLevel;
    [Header("LPREMIUMCONFIRM")]
    public GameObject LPremiumConfirm;
    [Header("POPUPS")]
    public Animation MainPopUpAnim;
    [Header("Fruits Begin Prompt")]
    public GameObject FruitsLevelBeginPrompt;
    [Header("Prev Level First Prompt")]
    public GameObject PrevLevelFirst;
    [Space]
    public GameObject SKIPGO;
    public Animation PremiumCelebrate;
    bool zoomedinbool;
    Animator qw;
    PinchZoom PinchZoom;
    public AudioClip Wind;
    Coroutine pinchReenableCoro;
    public AudioSource PitchShiftedAudios;
    public Animation ShareScreenshotAnim;
    public Button CameraShareBTN;
    bool twitterShareAsked;
    public AudioClip CamClickSound;
    public Image SSSIMAGE;
    public GameObject[] Sharables;
    GameObject Activate;
    public Transform PopUps2;
    public AudioClip ERRORSFX;
    public TextMeshProUGUI LevelNamesFruitsUnlock;
    public TMP_InputField COUPONCODETEXTBOX;
    public SpriteRenderer CouponIcon;
    public TextMeshPro PERCOFF;


    /// <summary>
    /// Name of the child object that holds an inventory slot's item label; the same text, followed
    /// by the item key, is also the localisation key for that label.
    /// </summary>
    string P1InventoryName = "PNAME";
    /// <summary>
    /// One shared instance yielded every frame by LerpTutArrow; it can be reused because it holds
    /// no state.
    /// </summary>
    public WaitForEndOfFrame delayEndOfFrame = new WaitForEndOfFrame();

    /// <summary>
    /// Closes the profiles window first, then checks the connection. Upload starts only when the
    /// callback reports a connection; otherwise the CloudSync indicator is shown and plays
    /// "cloud3".
    /// </summary>
    public void UploadButton()
    {
        CloseProfilesWindow();
        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected)
            {
                StartCoroutine(DesiPlayerPrefs.Instance.UploadCloudSaves());
            }
            else
            {
                CloudSync.gameObject.SetActive(true);
                CloudSync.Play("cloud3");
            }
        }
        ));
    }
    /// <summary>
    /// Unlike UploadButton, the profiles window is closed only if its close button is active. That
    /// check runs right after the connection check starts, so it does not wait for the callback.
    /// </summary>
    public void DownloadButton()
    {
        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected)
            {
                DesiPlayerPrefs.Instance.DownloadCloudSavesShared();
                
            }
            else {
                CloudSync.gameObject.SetActive(true);
                CloudSync.Play("cloud3");
            }
        }
        ));
        if(CloseButton.activeSelf)
        {
            CloseProfilesWindow();
        }
    }

    /// <summary>
    /// Shows the gift icon with one of two sprites, picked 50/50. quantitymultiplier is passed to
    /// the icon's SocialShareIcon before the icon is activated.
    /// </summary>
    public void ShowGifts(int quantitymultiplier)
    {
        // Random.Range with float bounds includes both ends, so a roll of exactly 1 falls to the
        // GIFTS2 branch.
        if (UnityEngine.Random.Range(0, 1f) < 0.5f)
        {
            GiftSpriteRenderer.sprite = Resources.LoadAsync<Sprite>("Images/Shared/GIFTS").asset as Sprite;
        }
        else {
            GiftSpriteRenderer.sprite = Resources.LoadAsync<Sprite>("Images/Shared/GIFTS2").asset as Sprite;
        }
        GiftSpriteRenderer.GetComponent<SocialShareIcon>().quantitymultiplier = quantitymultiplier;
        GiftSpriteRenderer.gameObject.SetActive(true);
    }

    /// <summary>
    /// When the BAKICOINSTUT child is active, only the TUTNEXTCLICK animation plays. Otherwise
    /// NextContinue runs the coin and gem reward sequence.
    /// </summary>
    public void TUTNext()
    {
        SlideSideBars.tutted = false;
        TUTMODE = true;
        if (TutNext.transform.Find("BAKICOINSTUT").gameObject.activeSelf)
        {
            TutNext.Play("TUTNEXTCLICK");
        }
        else
        {
            StartCoroutine(NextContinue());
        }
    }
    /// <summary>
    /// Times the tutorial rewards. Coins start first, gems about 4.5 s later (five 0.9 s waits),
    /// and the fruits panel and arrow appear 3.1 s after that (three 0.9 s waits plus 0.4 s).
    /// </summary>
    IEnumerator NextContinue()
    {
        TutPopUp.Play("LevelSelectPopUpCancel");
        StartCoroutine(dosauCOINSGALORESec(200, -1251));
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        StartCoroutine(dosauGEMSGALORE(50));
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point9s;
        yield return delay0point4s;
        // The gem bringer is restored to full size and the first sibling of the gem text is hidden
        // before the fruits panel enters.
        GemBringer.transform.localScale = new Vector3(1, 1, 1);
        GemsText3.transform.parent.GetChild(0).localScale = new Vector3(0, 0, 0);
        TutPopUp.transform.parent.Find("smudge").GetComponent<Animation>().Play("SmudgeStartTUT");
        FruitsPanelAnim.Play("StartEnter");
        ArrowTUT.gameObject.SetActive(true);
        StartCoroutine(DesiPlayerPrefs.Instance.HungrySpeechBubble2());
    }

    /// <summary>
    /// Moves and turns the tutorial arrow over about one second. Only x and y of Destination are
    /// used; the z argument sets the rotation angle.
    /// </summary>
    public IEnumerator LerpTutArrow(Vector3 Destination, float z)
    {
        float Destinationx = Destination.x;
        float Destinationy = Destination.y;
        float DestinationR = z;

        float elapsedTime = 0.0f;
        Vector3 TempVect = ArrowTUT.localPosition;
        Vector3 eulerAng = ArrowTUT.eulerAngles;
        while (elapsedTime < 1f)
        {
            // Each frame lerps from the current value, not the start value, with t equal to
            // elapsed time. So at t = 0.5 the arrow covers half of the remaining gap. Nothing
            // assigns the destination after the loop, so the arrow stays where the last frame put
            // it.
            TempVect.x = Mathf.Lerp(TempVect.x, Destinationx, (elapsedTime / 1f));
            TempVect.y = Mathf.Lerp(TempVect.y, Destinationy, (elapsedTime / 1f));
            eulerAng.z = Mathf.Lerp(eulerAng.z, DestinationR, (elapsedTime / 1f));
            ArrowTUT.localPosition = TempVect;
            ArrowTUT.eulerAngles = eulerAng;
            elapsedTime += Time.deltaTime;
            yield return delayEndOfFrame;
        }
    }

    private WaitForSeconds delay0point05s = new WaitForSeconds(0.05f);
    public WaitForSeconds delay0point2s = new WaitForSeconds(0.2f);
    public WaitForSeconds delay0point3s = new WaitForSeconds(0.3f);
    public WaitForSeconds delay0point4s = new WaitForSeconds(0.4f);
    public WaitForSeconds delay0point5s = new WaitForSeconds(0.5f);
    public WaitForSeconds delay0point6s = new WaitForSeconds(0.6f);
    public WaitForSeconds delay0point8s = new WaitForSeconds(0.8f);
    public WaitForSeconds delay0point9s = new WaitForSeconds(0.9f);

    /// <summary>
    /// Starts as "checking".
    /// </summary>
    string availability = "checking";

    List<GameObject> Locks = new List<GameObject>();

    bool fadingLoader;
    bool CreateProfile2;
    int lvlzoomin;
    public bool pinchZoomInAction;
    public bool DragAllowed;
    bool zoomAllowedLVL = true;
    bool swooshswooshallowed = true;
    float campanamt = 0.0012f;

    /// <summary>
    /// Any running home lerp is stopped first. Its timers are pushed to 5 so the coroutine's state
    /// reads as finished. The slide-in itself runs only while the inventory is not in, so calling
    /// this again while it is open only stops the lerp.
    /// </summary>
    public void InventorySlide()
    {
        if (LerpHomeCoro != null)
        {
            elapsedTime2 = 5;
            SlideBottomBars.elapsedTime = 5;
            StopCoroutine(LerpHomeCoro);
        }
        if (!inventoryIn)
        {
            Inventory.gameObject.SetActive(true);

            // The inventory sound plays only when no "SFX" tag is saved.
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                Inventory.GetComponent<AudioSource>().Play();
            // The inventory notification is shown once. Its tag is removed and saved, so the badge
            // stays hidden on later opens.
            if (DesiPlayerPrefs.Instance.es2data.TagExists("InvNoti"))
            {
                InvNoti.transform.parent.gameObject.SetActive(false);
                DesiPlayerPrefs.Instance.es2data.loadedData.Remove("InvNoti");
                DesiPlayerPrefs.Instance.SaveES2Data();
            }
            FruitsPanelAnim.Play("StartEnterRev");
            HomeScreenEvlelorTouch.tempCoroX = StartCoroutine(HomeScreenEvlelorTouch.RandomActions());
            homeBool = false;
            Inventory.Play("InventorySlideIn");
            HomeAnim.Play("homeFadeOut");
            StartCoroutine(PopOutGem());
            // The new transition is kept in LerpHomeCoro so the next call can stop it.
            LerpHomeCoro = StartCoroutine(LERPHOMETOINVENTORY(1));
            inventoryIn = true;

            FirebaseAnalytics.LogEvent("INVENTORY", "Inventory_Click", null);
        }
        
    }

    /// <summary>
    /// Rebuilds the inventory strip from the saved items. Prod1Inventory is the template and first
    /// slot, and each further item is a copy of it placed 1.416 units to the right.
    /// </summary>
    public void InventorySetter(bool reset)
    {
        if (!Prod1Inventory.activeSelf)
        {
            Prod1Inventory.SetActive(true);
        }
        if (reset)
        {
            // Removes every child from index 12 up, so the first 12 children are kept. Destroy
            // takes effect at the end of the frame, so GetChild(j) still sees the original
            // children while the loop runs.
            for (int i = parent.childCount, j = 12; j < i; j++)
            {
                Destroy(parent.GetChild(j).gameObject);
            }

            // Turning the fifth ancestor off and on runs OnDisable and OnEnable on it and on
            // everything under it.
            parent.parent.parent.parent.parent.gameObject.SetActive(false);
            parent.parent.parent.parent.parent.gameObject.SetActive(true);
        }
        // The first 15 values of P1Items are dropped and the rest are item keys. RemoveAt throws
        // if fewer than 15 values are present.
        List<string> StuffKeys = new List<string>(DesiPlayerPrefs.Instance.P1Items.Values);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);
        StuffKeys.RemoveAt(0);


        // Keys are compared as numbers, not text. So "9" sorts before "10", where an ordinal
        // string sort would put "10" first.
        StuffKeys.Sort(delegate (string x, string y) {
            return (DesiPlayerPrefs.Instance.IntParseFast(x).CompareTo(DesiPlayerPrefs.Instance.IntParseFast(y)));
        });

        float setPosX = 0;
        for (int i = 0; i < StuffKeys.Count; i++)
        {
            // Keys start at 1 and sprite indexes at 0. For example, key "31" gives prodIndex 30,
            // which is in the 30..35 range that is drawn at scale 0.19 instead of 0.3.
            int prodIndex = DesiPlayerPrefs.Instance.IntParseFast(StuffKeys[i]) - 1;
            string productCode = "PROD" + StuffKeys[i];
            GameObject InstProd1Inventory;
            // Slot 0 reuses the template at its own x and hides its wearing mark. Each later slot
            // is a copy placed at the previous x plus 1.416, so with a template at 0 the slots sit
            // at 0, 1.416 and 2.832.
            if (i > 0)
            {
                InstProd1Inventory = Instantiate(Prod1Inventory, new Vector3(0, 0, 0), Quaternion.identity);
                InstProd1Inventory.transform.SetParent(parent);
                InstProd1Inventory.transform.localScale = new Vector3(1, 1, 1);
                InstProd1Inventory.transform.localPosition = new Vector3(setPosX + 1.416f, Prod1Inventory.transform.localPosition.y, 1);
                setPosX = InstProd1Inventory.transform.localPosition.x;
            }
            else
            {
                Prod1Inventory.transform.Find("wearing").GetComponent<SpriteRenderer>().enabled = false;
                InstProd1Inventory = Prod1Inventory;
                setPosX = Prod1Inventory.transform.localPosition.x;
            }

            TextMeshPro tmptext = InstProd1Inventory.transform.Find(P1InventoryName).GetComponent<TextMeshPro>();

            tmptext.font = LanguageManager.Instance.FontInUse;
            tmptext.SetText(LanguageManager.Instance.LMan.getString("PNAME" + StuffKeys[i]));
            InstProd1Inventory.name = productCode;

            Button clickButton = InstProd1Inventory.transform.Find("CLICKER").GetComponent<Button>();

            // Listeners are cleared first because the template is reused on every rebuild; without
            // this its button would run one extra Wearer call per earlier rebuild.
            clickButton.onClick.RemoveAllListeners();

            SpriteRenderer wearingMark = InstProd1Inventory.transform.Find("wearing").GetComponent<SpriteRenderer>();
            // The handler captures wearingMark and productCode, which are declared inside the
            // loop, so each button keeps its own item.
            clickButton.onClick.AddListener(delegate { Wearer(wearingMark, productCode, true); });
            Transform image = InstProd1Inventory.transform.Find("image");
            image.GetComponent<SpriteRenderer>().sprite = HomeScreenEvlelorTouch.PROD[prodIndex];
            if (prodIndex >= 30 && prodIndex < 36)
            {
                image.localScale = new Vector3(0.19f, 0.19f, 1);
            }
            else {
                image.localScale = new Vector3(0.3f, 0.3f, 1);
            }
            // The scroll of every odd slot is flipped vertically, so the strip alternates.
            if (i % 2 != 0)
            {
                Transform scroll = InstProd1Inventory.transform.Find("scroll").transform;
                scroll.localScale = new Vector3(scroll.localScale.x, -1 * scroll.localScale.y, 1);
            }
        }
        // setPosX now sits one step past the last item. The sizes and markers below use it.
        setPosX += 1.416f;
        // With fewer than 3 items, empty slots are added: copies of the template with every child
        // after the first destroyed. The first of them is placed at the template's own x.
        if (StuffKeys.Count < 3)
        {
            GameObject InstProd1Inventory = null;
            int templateChildCount = Prod1Inventory.transform.childCount;
            for (int i = 0; i < 3 - StuffKeys.Count; i++)
            {
                if (i == 0)
                {
                    InstProd1Inventory = Instantiate(Prod1Inventory, new Vector3(0, 0, 0), Quaternion.identity);
                    for (int j = 1; j < templateChildCount; j++) { Destroy(InstProd1Inventory.transform.GetChild(j).gameObject); }
                    InstProd1Inventory.transform.SetParent(parent);
                    InstProd1Inventory.transform.localScale = new Vector3(1, 1, 1);
                    setPosX = Prod1Inventory.transform.localPosition.x;
                    InstProd1Inventory.transform.localPosition = new Vector3(setPosX, Prod1Inventory.transform.localPosition.y, 1);
                }
                else
                {
                    setPosX += 1.416f;
                    // With one item only the first empty slot is made, and the later steps only
                    // advance setPosX. With two items the loop runs once, so setPosX ends at the
                    // template's x.
                    if (StuffKeys.Count == 1)
                        continue;
                    InstProd1Inventory = Instantiate(Prod1Inventory, new Vector3(0, 0, 0), Quaternion.identity);
                    for (int j = 1; j < templateChildCount; j++) { Destroy(InstProd1Inventory.transform.GetChild(j).gameObject); }
                    InstProd1Inventory.transform.SetParent(parent);
                    InstProd1Inventory.transform.localScale = new Vector3(1, 1, 1);
                    InstProd1Inventory.transform.localPosition = new Vector3(setPosX, Prod1Inventory.transform.localPosition.y, 1);

                }
                if (i % 2 != 0)
                {
                    Transform scroll = InstProd1Inventory.transform.Find("scroll").transform;
                    scroll.localScale = new Vector3(scroll.localScale.x, -1 * scroll.localScale.y, 1);
                }
            }
            // With no items the template itself is hidden and only the empty slots remain.
            if (StuffKeys.Count == 0)
            {
                Prod1Inventory.SetActive(false);
            }
        }
        if (StuffKeys.Count == 0)
        {
            parent.Find("DOTTED").localPosition = new Vector3(Prod1Inventory.transform.localPosition.x, Prod1Inventory.transform.localPosition.y, 1);

        }
        else if (StuffKeys.Count == 2)
        {
            setPosX += 2.832f;
            parent.Find("DOTTED").localPosition = new Vector3(setPosX, Prod1Inventory.transform.localPosition.y, 1);
        }
        else
        {
            parent.Find("DOTTED").localPosition = new Vector3(setPosX, Prod1Inventory.transform.localPosition.y, 1);
        }
        // The content width follows the last slot plus 1.2. Its x is the item count clamped to
        // 1..1000, so an empty inventory gives 1.
        parent.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(setPosX + 1.2f, 2.5f);
        parent.parent.parent.GetComponent<RectTransform>().localPosition = new Vector3(Mathf.Clamp(StuffKeys.Count, 1, 1000), 0, 0);
        parent.Find("scrollend").localPosition = new Vector3(setPosX + 0.9f, 8.881996f);
        ShopApplier();
    }

}
