/*
 * Runs the pet's home screen: touches on the pet, its Spine animations for eating, chewing and
 * giggling, the coin shop, fruit bought with gems, and the wearables toggled on the pet and the
 * scene. Start seeds default prices, rebuilds saved fruit through DropFruit, builds the shop tiles
 * with ShopSetter and then starts FetchPrices, which replaces the prices from a remote text file
 * and relabels the tiles through Setprices. Buying fruit writes an F-numbered record and lengthens
 * the hunger timer. EatFruitsSpriteReduce then steps the front fruit through its sprites, removes
 * it and shifts the records down. Most saved state lives on the DesiPlayerPrefs singleton, and
 * shop purchases need PURCHASECONFIRM to set the product code before ProductBuyer runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using Firebase.Analytics;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class HomeScreenEvlelorTouch : MonoBehaviour
{
    public TMPro.TextMeshPro PremiumPriceText;
    public TMPro.TextMeshPro Coin1000PriceText;
    public TMPro.TextMeshPro Coin2500PriceText;
    public TMPro.TextMeshPro Coin12500PriceText;
    public TMPro.TextMeshPro Coin50000PriceText;
    /// <summary>
    /// Dialog opened by ShowUpdateDialog; NoUpdate hides it by playing the same object's reverse
    /// clip.
    /// </summary>
    public Animation UpdateAvailable;
    public Animation Review;
    /// <summary>
    /// Receives the downloaded ad sprite; its grandparent carries the Animation that shows and
    /// hides the whole ad panel.
    /// </summary>
    public Image ADCUSTOM;

    /// <summary>
    /// Every active object tagged PRICES, gathered at the end of ShopSetter. Each object's name is
    /// a product code such as PROD12 and is the key into both Prices and PricesOriginal; its parent
    /// holds the purchased mark and the discount banner.
    /// </summary>
    private GameObject[] PricesGOArray;

    public Animation BarPopIn;
    public TextMeshPro BarTimer;
    public SpriteRenderer BarImage;
    public Vector2 barImageVector = new Vector2(9.2f, 1.8f);

    /// <summary>
    /// Eating frames per fruit, indexed by frameindex 0 to 4 in EatFruitsSpriteReduce, so each
    /// array needs at least five sprites.
    /// </summary>
    [HeaderAttribute("PEAR")]
    public Sprite[] PearSprites;
    [HeaderAttribute("MANGO")]
    public Sprite[] MangoSprites;
    [HeaderAttribute("ORANGE")]
    public Sprite[] OrangeSprites;
    [HeaderAttribute("PERSIMMON")]
    public Sprite[] PersimmonSprites;
    [HeaderAttribute("GREENAPPLE")]
    public Sprite[] GreenAppleSprites;
    [HeaderAttribute("REDAPPLE")]
    public Sprite[] RedAppleSprites;
    [HeaderAttribute("BLACKBERRY")]
    public Sprite[] BlackBerrySprites;

    /// <summary>
    /// Pool prefabs spawned by DropFruit; every spawned fruit is moved under Pear's parent, so Pear
    /// also decides where all fruit sit in the hierarchy.
    /// </summary>
    public GameObject Pear;
    public GameObject RedApple;
    public GameObject GreenApple;
    public GameObject Mango;
    public GameObject Orange;
    public GameObject Persimmon;
    public GameObject BlackBerry;

    private Touch[] myTouches;
    private Vector2 fp; //First touch position
    private Vector2 lp; //Last touch position
    /// <summary>
    /// Finger id of the touch that began on the pet; while tap is set, Update advances the gesture
    /// for this finger only.
    /// </summary>
    private int petFingerId;
    private float touchTime; //Time the finger has rested on the pet

    /// <summary>
    /// Runs parallel to FruitsHealth: entry k is the sprite child of the k-th fruit in the order
    /// DropFruit placed them, and index 0 is the fruit being eaten and the one
    /// EatFruitsSpriteReduce removes.
    /// </summary>
    public List<SpriteRenderer> FruitsLaidDown = new List<SpriteRenderer>();
    /// <summary>
    /// Eating time per fruit, its gem price times 40, for example 200 for a pear or 800 for a
    /// blackberry; eatduration is taken from index 0 as that value over 5, rounded.
    /// </summary>
    public List<int> FruitsHealth = new List<int>();
    public BoxCollider2D[] grassclickables = new BoxCollider2D[4];
    /// <summary>
    /// Eating frame of the front fruit: -1 before the first bite, 0 to 4 while a sprite is shown,
    /// and back to -1 when it reaches 5 and the fruit is finished.
    /// </summary>
    [HideInInspector]
    public int frameindex = -1;

    public SkeletonAnimation EvlelorHSAnimation;
    public GameObject EvlelorHS;

    /// <summary>
    /// Set from a touch that begins on the pet until that touch resolves as a tap, a long press or
    /// a slide off the pet.
    /// </summary>
    private bool tap;

    private HomeScreenFuel HomeScreenFuel;
    private Camera Camera;

    /// <summary>
    /// Handle of the pending DelayYum, so YumSpeech can stop it before starting another; DelayYum
    /// clears it when it ends.
    /// </summary>
    public Coroutine tempCo;

    public AudioClip Hai_1;
    public AudioClip Hai_2;

    /// <summary>
    /// Gate for all touch handling in Update; FadeIn sets it as the pet's fade starts.
    /// </summary>
    [HideInInspector]
    public bool AcceptTouchBool;

    /// <summary>
    /// Face material whose main texture EatTexture and GiggleTexture swap between green and pink;
    /// the swap shows wherever this material is used.
    /// </summary>
    public Material EatingFaceFixMat;
    public Texture EatingFaceGreenTexture;
    public Texture EatingFacePinkTexture;

    public Coroutine tempCoroX;
    /// <summary>
    /// Handle of the OpenMouth coroutine; Chew, OpenMouthStarter and CloseMouthNoFood stop it
    /// before they change the mouth animation.
    /// </summary>
    public Coroutine tempCoro1;
    /// <summary>
    /// Handle of the newest GapeMouth link; each link stores its successor here, so stopping this
    /// handle ends the open-and-close loop.
    /// </summary>
    public Coroutine tempCoro2;
    public AudioClip Touch_1;
    public AudioClip Touch_2;

    /// <summary>
    /// Cleared together with HSFruitsEnter.inside by Renabletrigger after its short wait.
    /// </summary>
    [HideInInspector]
    public bool RestrictTrigger;

    public HSFruitsEnter HSFruitsEnter;

    public GameObject CrownGlow;

    public Material Shikar_LyingDown4;

    public GameObject Container1;
    public GameObject Container2Obj1;
    public GameObject Container3;
    public GameObject Container4;

    public GameObject ContainerCoins;
    public GameObject ContainerPowerUps;
    [HeaderAttribute("PRODUCT Images, EvlelorShop 0TO24, Flags 25TO29, EvlelorShopUnlockables 30TO35")]
    public Sprite[] PROD;
    public TMPro.TextMeshPro[] YouHaveArr;
    public AudioClip PurchaseSFX;
    public GameObject PurchaseCeleb;
    /// <summary>
    /// Product chosen in PURCHASECONFIRM and consumed by ProductBuyer; it is set only when the
    /// player has enough coins for it.
    /// </summary>
    private string PRODUCTCODE;

    public AudioClip Laugh;

    public AudioClip Aaa_1;
    public AudioClip Aaa_2;

    public AudioClip GaaGoo;

    public AudioClip Evlelor_Singular;

    /// <summary>
    /// Running total of the eating time of every fruit passed to DropFruit by this component; it
    /// starts at 0, grows with each call, and restoring saved fruit stops once it reaches the
    /// hunger timer.
    /// </summary>
    private int sumhealths = 0;

    public GameObject DuckGo;
    public SpriteRenderer FlagRend;
    public Sprite[] FlagImages;
    public GameObject[] FiltersArr;
    public GameObject Jhalar;
    public GameObject PondGO;
    public GameObject RiverGO;
    public Material Shikar_LyingDown2;
    public Material Shikar_LyingDown6;
    public Material Shikar_LyingDown3;
    public GameObject HPWand;
    public AudioClip Chew_SFX;

    /// <summary>
    /// Downloads the shop configuration text and cuts three marked sections out of it: the price
    /// list, the ad block and the latest Android version. A download error skips all of this and
    /// leaves every value as it was.
    /// </summary>
    IEnumerator FetchPrices()
    {
        yield return HomeScreenFuel.delayEndOfFrame;

        WWW w = new WWW("https://shop-config.example/aobshopconfig.txt");
        yield return w;
        if (w.error != null)
        {
        }
        else
        {

            // The price block is the text before //PRICESEND in the first non-empty piece around
            // //PRICESSTART; when the file begins with that marker, the empty leading piece is
            // dropped, so index 0 is the block itself.
            string info = w.text.Split(new string[] { "//PRICESSTART" }, StringSplitOptions.RemoveEmptyEntries)[0].Split(new string[] { "//PRICESEND" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
            string[] splitinfo = info.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Entries are KEY=VALUE separated by ';' and trimmed, so "PROD1=250; PROD2 = 500"
            // gives PROD1 as 250 and PROD2 as 500. The result replaces the whole Prices
            // dictionary, so a code left out of the file disappears, and a key listed twice makes
            // ToDictionary throw.
            DesiPlayerPrefs.Instance.Prices = splitinfo.ToDictionary(s => s.Split('=')[0].Trim(), s => s.Split('=')[1].Trim());

            // Premium players skip the ad block entirely.
            if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM"))
            {
                // Each ad value lies between two markers: the image URL between IMAGEURL: and
                // CLICKURL:, the click URL between CLICKURL: and SHOW:, and the show flag between
                // SHOW: and //ADSEND. Index 1 after a split is the text following the marker.
                string adURL = w.text.Split(new string[] { "IMAGEURL:" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "CLICKURL:" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                string adCLICKURL = w.text.Split(new string[] { "CLICKURL:" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "SHOW:" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                string SHOWAD = w.text.Split(new string[] { "SHOW:" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "//ADSEND" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                // A changed image or click URL is saved and its image loaded whatever the flag
                // says, with the flag passed on to be stored; with both URLs unchanged the image
                // is loaded again only when the flag is exactly TRUE.
                if (PlayerPrefs.GetString("ADIMAGEURL") != adURL || PlayerPrefs.GetString("ADCLICKURL") != adCLICKURL)
                {
                    PlayerPrefs.SetString("ADIMAGEURL", adURL);
                    PlayerPrefs.SetString("ADCLICKURL", adCLICKURL);
                    StartCoroutine(loadADImage(PlayerPrefs.GetString("ADIMAGEURL"), SHOWAD));
                }
                else if (SHOWAD == "TRUE")
                {
                    StartCoroutine(loadADImage(PlayerPrefs.GetString("ADIMAGEURL"), SHOWAD));

                }
            }
            string latestandroidversion = w.text.Split(new string[] { "//AndroidLATESTVERSIONStart" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "//AndroidLATESTVERSIONEnd" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
            // The version check stops once the dialog has opened, because ShowUpdateDialog saves
            // UpdateNotify when it does.
            if(!PlayerPrefs.HasKey("UpdateNotify")){
                ShowUpdateDialog(latestandroidversion);
            }
            // Setprices walks PricesGOArray, which ShopSetter filled during Start.
            Setprices();

        }
    }

    /// <summary>
    /// Registers this component on the singleton, seeds prices and restores saved fruit while the
    /// price list is still unfilled, then sets up the eating pace, the badges and the shop, and
    /// starts the remote price fetch.
    /// </summary>
    void Start()
    {
        DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch = this;
        // Fewer than two entries means no price list has been filled yet, so the defaults for
        // PROD1 to PROD40 are added here.
        if (DesiPlayerPrefs.Instance.Prices.Count < 2)
        {
            // Defaults: PROD1 to 14 cost 500, 15 and 16 cost 750, 17 to 30 cost 250, 31 and 32
            // cost 1000, 33 costs 2000, 34 to 36 cost 250 and the refills 37 to 40 cost 500.
            for (int i = 1; i <= 14; i++)
            {
                DesiPlayerPrefs.Instance.Prices.Add("PROD" + i, "500");
            }
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 15, "750");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 16, "750");
            for (int i = 17; i <= 30; i++)
            {
                DesiPlayerPrefs.Instance.Prices.Add("PROD" + i, "250");
            }
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 31, "1000");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 32, "1000");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 33, "2000");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 34, "250");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 35, "250");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 36, "250");
            //Power REFILLS
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 37, "500");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 38, "500");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 39, "500");
            DesiPlayerPrefs.Instance.Prices.Add("PROD" + 40, "500");

            // A separate copy, so the new dictionary FetchPrices assigns to Prices leaves these
            // defaults as the base that Setprices compares against.
            DesiPlayerPrefs.Instance.PricesOriginal = new Dictionary<string, string>(DesiPlayerPrefs.Instance.Prices);
            int totalF = DesiPlayerPrefs.Instance.es2data.Load<int>("TotalF");
            for (int i = 1; i <= totalF; i++)
            {
                // Each record reads NAME;X/Y,ROT, the format FruitPurchase writes. For
                // "PR;1.5/-0.3,120" the name is PR, X is the text between ';' and '/', 1.5, Y is
                // the text between '/' and ',', -0.3, and the rotation follows ',', 120. Invariant
                // culture matches the writer.
                string fruit = DesiPlayerPrefs.Instance.es2data.Load<string>("F" + i);
                string fruitname = fruit.Split(';')[0];
                float xPOS = float.Parse(fruit.Split('/')[0].Split(';')[1], System.Globalization.CultureInfo.InvariantCulture);
                float yPOS = float.Parse(fruit.Split('/')[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
                float zROT = float.Parse(fruit.Split(',')[1], System.Globalization.CultureInfo.InvariantCulture);
                string fruitKey = "F" + i + ";" + fruitname;
                // Restored without the drop animation; DropFruit returns -1 once the running sum
                // of eating times reaches the saved hunger timer, and has already removed this
                // record by then.
                int set = DropFruit(fruitname, "F" + i, xPOS, yPOS, zROT, false);
                if (set == -1)
                {
                    // Everything after a refused fruit goes too: TotalF is cut to the fruit before
                    // it, and i jumps past the end to leave the loop. With a timer of 500 and
                    // saved PR, RA and MG (200, 280, 400), the sums 200 and 480 pass and 880
                    // fails, so F3 goes and TotalF becomes 2.
                    for (int k = i + 1; k <= totalF; k++)
                    {
                        DesiPlayerPrefs.Instance.es2data.loadedData.Remove("F" + k);
                    }
                    if (PlayerPrefs.HasKey(fruitKey))
                    {
                        PlayerPrefs.DeleteKey(fruitKey);
                    }
                    totalF = i - 1;
                    DesiPlayerPrefs.Instance.es2data.Add("TotalF", i - 1);
                    i = (totalF + 1);
                    DesiPlayerPrefs.Instance.SaveES2Data();
                    DesiPlayerPrefs.Instance.SaveES2ProfilesData();
                }

            }
            // With no fruit left, the hunger timer is reset to 0 and the full-bar value removed.
            if (totalF == 0)
            {
                DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1EvlelorHungerTimer", 0);
                DesiPlayerPrefs.Instance.EvlelorHungerTimer = 0;
                if (DesiPlayerPrefs.Instance.es2data.TagExists("FullBarHungerTimer"))
                {
                    DesiPlayerPrefs.Instance.es2data.loadedData.Remove("FullBarHungerTimer");
                }
            }
            // Current holds Unix time in whole seconds, the same stamp FruitPurchase writes.
            DateTime baseUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); //base time in UTC
            int currentTs = (int)(DateTime.UtcNow - baseUTC).TotalSeconds;
            DesiPlayerPrefs.Instance.es2dataProfiles.Add("Current", currentTs);
        }


        Camera = this.GetComponent<Camera>();
        HomeScreenFuel = this.GetComponent<HomeScreenFuel>();
        // eatduration is the front fruit's eating time over 5, rounded, so 200 / 5 = 40 for a
        // pear; with no fruit it is 0.
        if (FruitsHealth.Count > 0)
        {
            DesiPlayerPrefs.Instance.eatduration = Mathf.RoundToInt(FruitsHealth[0] / 5f);
        }
        else
        {
            DesiPlayerPrefs.Instance.eatduration = 0f;
        }
        // The inventory badge shows the saved InvNoti count, prefixed with + above 9, so 12 shows
        // as +12.
        if (DesiPlayerPrefs.Instance.es2data.TagExists("InvNoti"))
        {
            HomeScreenFuel.InvNoti.transform.parent.gameObject.SetActive(true);
            int InvNotiint = DesiPlayerPrefs.Instance.es2data.Load<int>("InvNoti");
            if(InvNotiint > 9){
                HomeScreenFuel.InvNoti.SetText("+" + InvNotiint);
            } else {
                HomeScreenFuel.InvNoti.SetText(InvNotiint.ToString());
            }
            
        }
        // The store badge keeps its saved number; on first use a random 1 to 4 is picked (the int
        // Range excludes 5) and saved, so later runs show the same number.
        if (PlayerPrefs.HasKey("StoreNoti"))
        {
            HomeScreenFuel.StoreNoti.transform.parent.gameObject.SetActive(true);
            HomeScreenFuel.StoreNoti.SetText(PlayerPrefs.GetInt("StoreNoti").ToString());
        }
        else
        {
            HomeScreenFuel.StoreNoti.transform.parent.gameObject.SetActive(true);
            int RandNoti = UnityEngine.Random.Range(1, 5);
            PlayerPrefs.SetInt("StoreNoti", RandNoti);
            HomeScreenFuel.StoreNoti.SetText(RandNoti.ToString());
        }
        // ShopSetter runs before FetchPrices is started, so the labels Setprices needs already
        // exist when the download finishes.
        ShopSetter(false);
        StartCoroutine(FetchPrices());
    }

    /// <summary>
    /// Once the pet has faded in (AcceptTouchBool), a finger put down on the pet is a tap when lifted
    /// within half a second: the pet giggles (the pink face, its animation sped up until
    /// ResetAnimationTimeScale puts it back, and one of its sounds unless SFX is saved). Held there
    /// half a second it is a long press, which slides the hunger bar in, or out when it is in. A
    /// finger that leaves the pet does neither.
    /// </summary>
    void Update()
    {
        // Nothing is tracked until FadeIn opens touch, and a frame without touches leaves a
        // gesture in progress as it was.
        if (!AcceptTouchBool || Input.touchCount == 0)
        {
            return;
        }
        // Every touch is checked each frame, but only the tracked finger advances the gesture; a
        // new touch that begins on the pet restarts it under its own id.
        myTouches = Input.touches;
        for (int i = 0; i < myTouches.Length; i++)
        {
            // The 2D ray through the touch point must hit the pet's own transform among everything
            // it crosses; a hit whose transform is a child of the pet does not count.
            bool onPet = Physics2D.GetRayIntersectionAll(Camera.ScreenPointToRay(myTouches[i].position)).Any(hit => hit.transform == EvlelorHS.transform);
            if (myTouches[i].phase == TouchPhase.Began)
            {
                if (onPet)
                {
                    petFingerId = myTouches[i].fingerId;
                    touchTime = 0f;
                    tap = true;
                }
            }
            else if (tap && myTouches[i].fingerId == petFingerId)
            {
                // Time starts counting on the frame after Began, one deltaTime per frame for the
                // tracked finger.
                touchTime += Time.deltaTime;
                // The checks run slide-off, then hold, then lift, so a finger lifted on the frame
                // the total reaches 0.5 s counts as a long press, not a tap.
                if (!onPet)
                {
                    tap = false;
                }
                else if (touchTime >= 0.5f)
                {
                    tap = false;
                    // The long press flips HSFruitsEnter.barIn before starting GemSlide, so the
                    // bar slides in when it was out and out when it was in.
                    HSFruitsEnter.barIn = !HSFruitsEnter.barIn;
                    StartCoroutine(HomeScreenFuel.GemSlide());
                }
                else if (myTouches[i].phase == TouchPhase.Ended)
                {
                    tap = false;
                    GiggleTexture();
                    // Speed 1.5 or 1.2 with even odds; ResetAnimationTimeScale(3f) then waits 3 /
                    // 1.5 = 2 s or 3 / 1.2 = 2.5 s.
                    EvlelorHSAnimation.state.TimeScale = UnityEngine.Random.Range(0, 2) == 0 ? 1.5f : 1.2f;
                    StartCoroutine(ResetAnimationTimeScale(3f));
                    // The SFX tag means sound is off; each sound in this class plays only while
                    // the tag is absent.
                    if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                    {
                        AudioClip[] sounds = { Touch_1, Touch_2, Laugh, Aaa_1, Aaa_2, GaaGoo };
                        DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(sounds[UnityEngine.Random.Range(0, sounds.Length)], 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Versions are compared as floats, so a remote "1.5" against an installed "1.4" opens the
    /// dialog, and an equal or older remote version does nothing. Opening saves UpdateNotify, so
    /// FetchPrices stops asking, and the four labels found under the child named GameObject get
    /// their language strings.
    /// </summary>
    public void ShowUpdateDialog(string latestversion)
    {
        if (float.Parse(Application.version) < float.Parse(latestversion))
        {
            PlayerPrefs.SetInt("UpdateNotify", 1);
            UpdateAvailable.gameObject.SetActive(true);
            UpdateAvailable.transform.Find("GameObject").Find("UPDATE").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("UPDATE"));
            UpdateAvailable.transform.Find("GameObject").Find("UPDATEINFO").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("UPDATEINFO"));
            UpdateAvailable.transform.Find("GameObject").Find("YES").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("YESCONTINUE"));
            UpdateAvailable.transform.Find("GameObject").Find("NO").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("NOFRESHSTART"));
        }
    }

    /// <summary>
    /// Hides the dialog by playing the reverse clip; the review dialog uses the same clip name.
    /// </summary>
    public void NoUpdate(){
        this.UpdateAvailable.Play("UpdateAvailablRev");
    }
    /// <summary>
    /// Opens the app's store page, then hides the dialog the same way as declining.
    /// </summary>
    public void YesUpdate(){
        Application.OpenURL("market://details?id=com.quanedex.adventuresofbaki");
        NoUpdate();
    }
    
    /// <summary>
    /// Same layout as the update dialog, with its title under TITLE, and it reuses the update
    /// dialog's YES and NO strings.
    /// </summary>
    public void ShowReviewDialog()
    {
        Review.gameObject.SetActive(true);
        Review.transform.Find("GameObject").Find("TITLE").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("REVIEW"));
        Review.transform.Find("GameObject").Find("REVIEWINFO").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("REVIEWINFO"));
        Review.transform.Find("GameObject").Find("YES").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("YESCONTINUE"));
        Review.transform.Find("GameObject").Find("NO").GetComponent<TextMeshProUGUI>().SetText(LanguageManager.Instance.LMan.getString("NOFRESHSTART"));
    }

    public void NoReview(){
        this.Review.Play("UpdateAvailablRev");
    }
    /// <summary>
    /// Saves ReviewApp before opening the store page, then hides the dialog.
    /// </summary>
    public void YesReview(){
        PlayerPrefs.SetInt("ReviewApp", 1);
        Application.OpenURL("market://details?id=com.quanedex.adventuresofbaki");
        NoReview();
    }

    /// <summary>
    /// The texture starts at 1x1 and LoadImageIntoTexture resizes it to the downloaded image; the
    /// sprite covers the whole texture with a centred pivot. ADSHOW is saved only after a
    /// successful download, so a failed one leaves the earlier flag in place.
    /// </summary>
    public IEnumerator loadADImage(string imgurl, string SHOWAD)
    {
        WWW www = new WWW(imgurl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            //ignore
        }
        else
        {
            Texture2D texture = new Texture2D(1, 1);
            www.LoadImageIntoTexture(texture);
            Sprite mysprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            this.ADCUSTOM.sprite = mysprite;
            PlayerPrefs.SetString("ADSHOW", SHOWAD);

        }
    }
    /// <summary>
    /// Logs the saved click URL with the ad-click event, then opens it.
    /// </summary>
    public void customadClick()
    {
        string clickurl = PlayerPrefs.GetString("ADCLICKURL");
        if (clickurl != null)
        {
            FirebaseAnalytics.LogEvent("CUSTOMADCLICKED", "URL", clickurl);
            Application.OpenURL(clickurl);
        }
    }
    /// <summary>
    /// Cancelling saves ADSHOW as FALSE, which only a later successful loadADImage overwrites, and
    /// plays the hide clip on the ad panel.
    /// </summary>
    public void customadCancel()
    {
        PlayerPrefs.SetString("ADSHOW", "FALSE");
        FirebaseAnalytics.LogEvent("CUSTOMADCANCEL", "URL", PlayerPrefs.GetString("ADCLICKURL"));
        this.ADCUSTOM.transform.parent.parent.gameObject.GetComponent<Animation>().Play("CUSTOMADANIMATIONHIDE");
    }
    /// <summary>
    /// Waits four of HomeScreenFuel's delay0point9s steps, then shows the ad panel, the grandparent
    /// of ADCUSTOM, and plays its show clip; customadCancel plays the matching hide clip on the
    /// same object.
    /// </summary>
    public IEnumerator ShowCustomAD()
    {
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        ADCUSTOM.transform.parent.parent.gameObject.SetActive(true);
        ADCUSTOM.transform.parent.parent.gameObject.GetComponent<Animation>().Play("CUSTOMADANIMATION");
    }
    /// <summary>
    /// Rewrites every gathered label with its current price; a label whose name is missing from
    /// Prices or PricesOriginal makes the lookup throw KeyNotFoundException.
    /// </summary>
    public void Setprices()
    {
        for (int i = 0; i < PricesGOArray.Length; i++)
        {
            PricesGOArray[i].GetComponent<TextMeshPro>().text = DesiPlayerPrefs.Instance.Prices[PricesGOArray[i].name];
            int priceDifference = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.Prices[PricesGOArray[i].name]) - DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.PricesOriginal[PricesGOArray[i].name]);
            // A banner is written only when the remote price is below the default. For example,
            // 250 against 500 gives -50%. The float prints with 7 significant digits, as on the
            // engine's runtime, so 425 against 500 gives -15%.
            if (priceDifference < 0)
            {
                PricesGOArray[i].transform.parent.Find("banner").GetChild(0).GetComponent<TextMeshPro>().text = (((float)priceDifference / DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.PricesOriginal[PricesGOArray[i].name])) * 100f).ToString("G7") + "%";
            }
        }
    }

    /// <summary>
    /// Shows the pet at once with no fade: fetches its SkeletonAnimation when unset, switches on
    /// the assigned grass colliders, enables its mesh renderer and sets the skeleton's alpha to 1.
    /// </summary>
    public void LoadedAlpha()
    {
        //Move back the evlelor to homescreen appears
        if (EvlelorHSAnimation == null)
        {
            EvlelorHSAnimation = EvlelorHS.GetComponent<SkeletonAnimation>();
        }
        
        if (grassclickables[0] != null)
        {
            grassclickables[0].enabled = true;
        }
        if (grassclickables[1] != null)
        {
            grassclickables[1].enabled = true;
        }
        if (grassclickables[2] != null)
        {
            grassclickables[2].enabled = true;
        }
        if (grassclickables[3] != null)
        {
            grassclickables[3].enabled = true;
        }
        if (grassclickables[4] != null)
        {
            grassclickables[4].enabled = true;
        }
        EvlelorHSAnimation.GetComponent<MeshRenderer>().enabled = true;
        EvlelorHSAnimation.skeleton.A = 1f;
    }

    /// <summary>
    /// Stopping the pending DelayYum first means repeated calls restart the wait instead of
    /// stacking sounds and bubbles.
    /// </summary>
    public void YumSpeech()
    {
        if (tempCo != null)
        {
            StopCoroutine(tempCo);
        }
        tempCo = StartCoroutine(DelayYum());
    }

    public IEnumerator DelayYum()
    {
        // English, German, Italian, Portuguese and Spanish play the sound at once; every other
        // language waits one delay0point9s step first. Either way the sound is skipped while SFX
        // is set.
        if (LanguageManager.Instance.currentLang != "English" && LanguageManager.Instance.currentLang != "German" && LanguageManager.Instance.currentLang != "Italian" && LanguageManager.Instance.currentLang != "Portuguese" && LanguageManager.Instance.currentLang != "Spanish")
        {
            yield return HomeScreenFuel.delay0point9s;
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Evlelor_Singular, 1f);
            }
        }
        else if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Evlelor_Singular, 1f);
        }
        // The hungry bubble is hidden, and Yummy is shown only when neither Hello nor Yummy is
        // already up.
        if (DesiPlayerPrefs.Instance.HomeScreenFuel.EvlelorHungry.gameObject.activeSelf)
        {
            DesiPlayerPrefs.Instance.HomeScreenFuel.EvlelorHungry.gameObject.SetActive(false);
        }
        if (!DesiPlayerPrefs.Instance.HomeScreenFuel.Hello.gameObject.activeSelf && !DesiPlayerPrefs.Instance.HomeScreenFuel.Yummy.gameObject.activeSelf)
        {
            DesiPlayerPrefs.Instance.HomeScreenFuel.Yummy.gameObject.SetActive(true);
        }
        tempCo = null;
    }


    /// <summary>
    /// Intro for the pet: after the opening waits it shows the three residue objects, greets with
    /// sound, resets the pose and plays the curl-up into the resting loop, fades the skeleton in,
    /// then opens touch and, one short wait later, the grass colliders.
    /// </summary>
    IEnumerator FadeIn()
    {
        yield return DesiPlayerPrefs.Instance.HomeScreenFuel.delay0point5s;
        yield return DesiPlayerPrefs.Instance.HomeScreenFuel.delay0point5s;
        yield return DesiPlayerPrefs.Instance.HomeScreenFuel.delay0point5s;
        yield return DesiPlayerPrefs.Instance.HomeScreenFuel.delay0point5s;
        yield return DesiPlayerPrefs.Instance.HomeScreenFuel.delay0point5s;
        yield return DesiPlayerPrefs.Instance.HomeScreenFuel.delay0point6s;

        this.HomeScreenFuel.EvlelorResidue[0].SetActive(true);
        this.HomeScreenFuel.EvlelorResidue[1].SetActive(true);
        this.HomeScreenFuel.EvlelorResidue[2].SetActive(true);
        yield return DesiPlayerPrefs.Instance.HomeScreenFuel.delay0point4s;
        // The greeting, the River audio, the hungry bubble and the Hello bubble all sit inside the
        // sound check, so with SFX set the pet comes in silently and without Hello; the hungry
        // bubble also needs tutorial mode off.
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
        {
            if (DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("River"))
            {
                RiverGO.GetComponent<AudioSource>().enabled = true;
            }
            // A random float from 0 to 2: up to 1 picks Hai_1 and above it Hai_2, roughly even
            // odds.
            float rand = UnityEngine.Random.Range(0f, 2f);
            if (rand <= 1)
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Hai_1, 1f);

            }
            else
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Hai_2, 1f);
            }
            if (!DesiPlayerPrefs.Instance.HomeScreenFuel.TUTMODE)
            {
                StartCoroutine(DesiPlayerPrefs.Instance.HungrySpeechBubble2());
            }
            HomeScreenFuel.Hello.gameObject.SetActive(true);
        }

        //fade in
        EvlelorHSAnimation.Skeleton.SetBonesToSetupPose();
        // Setup pose and green face go first, so no earlier pose or giggle texture carries into
        // the curl-up, which plays once and is followed by the resting loop with no gap.
        DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.EatTexture();
        EvlelorHSAnimation.state.SetAnimation(0, "shikar_lyingdown_curling", false);
        EvlelorHSAnimation.state.AddAnimation(0, "shikar_lyingdown_default", true, 0f);
        // Starting the curl-up at 1.1 s skips its opening.
        EvlelorHSAnimation.state.GetCurrent(0).time = 1.1f;

        // The fade runs over 0.6 s while touch is accepted straight away; the grass colliders
        // follow after one delay0point4s wait.
        StartCoroutine(FadeTo(.6f));
        AcceptTouchBool = true;
        yield return HomeScreenFuel.delay0point4s;
        if (grassclickables[0] != null)
        {
            grassclickables[0].enabled = true;
        }
        if (grassclickables[1] != null)
        {
            grassclickables[1].enabled = true;
        }
        if (grassclickables[2] != null)
        {
            grassclickables[2].enabled = true;
        }
        if (grassclickables[3] != null)
        {
            grassclickables[3].enabled = true;
        }
        if (grassclickables[4] != null)
        {
            grassclickables[4].enabled = true;
        }
    }

    /// <summary>
    /// t grows by deltaTime / aTime each frame, so the alpha rises from 0 to 1 over about aTime
    /// seconds; at 60 frames per second and aTime 0.6 each step is about 0.028, roughly 36 frames.
    /// </summary>
    IEnumerator FadeTo(float aTime)
    {
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            float newAlpha = Mathf.Lerp(0.0f, 1f, t);
            EvlelorHSAnimation.skeleton.A = newAlpha;
            yield return null;
        }
    }

    /// <summary>
    /// Ends the mouth coroutines, jumps the current animation entry to 3 s, queues the resting loop
    /// after it, and has ChewFix set the speed to 1.1 after a short wait.
    /// </summary>
    public void Chew()
    {
        if (tempCoro1 != null)
        {
            StopCoroutine(tempCoro1);
        }
        if (tempCoro2 != null)
        {
            StopCoroutine(tempCoro2);
        }
        StartCoroutine(ChewFix());

        EvlelorHSAnimation.state.GetCurrent(0).time = 3f;
        EvlelorHSAnimation.state.AddAnimation(0, "shikar_lyingdown_default", true, 0f);
    }

    /// <summary>
    /// Sets speed 1.1 after HomeScreenFuel.delay0point3s; Chew keeps no handle to it, so the other
    /// mouth methods do not stop it.
    /// </summary>
    IEnumerator ChewFix()
    {
        yield return HomeScreenFuel.delay0point3s;
        EvlelorHSAnimation.state.TimeScale = 1.1f;
    }

    /// <summary>
    /// Restarts the open-mouth sequence cleanly: the old OpenMouth and GapeMouth are stopped before
    /// a new OpenMouth is stored in tempCoro1.
    /// </summary>
    public void OpenMouthStarter()
    {

        if (tempCoro1 != null)
        {
            StopCoroutine(tempCoro1);
            tempCoro1 = null;
        }

        if (tempCoro2 != null)
        {
            StopCoroutine(tempCoro2);
        }
        tempCoro1 = StartCoroutine(OpenMouth());
    }

    /// <summary>
    /// Starts the non-looping eating clip at 1 s and half speed, then one frame later hands over to
    /// GapeMouth, whose handle goes into tempCoro2.
    /// </summary>
    public IEnumerator OpenMouth()
    {
        EvlelorHSAnimation.Skeleton.SetBonesToSetupPose();
        EatTexture();
        EvlelorHSAnimation.state.SetAnimation(0, "shikar_lyingdown_eating", false);
        EvlelorHSAnimation.state.GetCurrent(0).time = 1f;
        EvlelorHSAnimation.state.TimeScale = 0.5f;
        yield return null;
        tempCoro2 = StartCoroutine(GapeMouth());
    }

    /// <summary>
    /// Plays the clip forward at 1.2 for one delay0point5s, then backward at -1.2 for the same
    /// wait, so the mouth rocks open and shut. StartCoroutine runs the next link up to its first
    /// wait before this one ends, so one link is alive at a time and stopping tempCoro2 ends the
    /// loop.
    /// </summary>
    private IEnumerator GapeMouth()
    {
        EvlelorHSAnimation.state.TimeScale = 1.2f;
        yield return HomeScreenFuel.delay0point5s;
        EvlelorHSAnimation.state.TimeScale = -1.2f;
        yield return HomeScreenFuel.delay0point5s;
        tempCoro2 = StartCoroutine(GapeMouth());
    }

    /// <summary>
    /// Calls HSFruitsEnter.RandomAction after six delay0point9s waits, then starts a fresh copy of
    /// itself; no handle is kept, so only stopping all of this component's coroutines or
    /// deactivating its GameObject ends the chain.
    /// </summary>
    public IEnumerator RandomActions()
    {
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;
        yield return HomeScreenFuel.delay0point9s;

        this.HSFruitsEnter.RandomAction();
        StartCoroutine(RandomActions());
    }

    /// <summary>
    /// After a short wait it stops both mouth coroutines and puts speed and pose back; a frame
    /// later it jumps the current entry to 4.3 s, sets the default thigh and foot attachments and
    /// queues the resting loop.
    /// </summary>
    public IEnumerator CloseMouthNoFood()
    {
        yield return HomeScreenFuel.delay0point2s;
        if (tempCoro1 != null)
        {

            StopCoroutine(tempCoro1);
            tempCoro1 = null;
        }
        if (tempCoro2 != null)
        {
            StopCoroutine(tempCoro2);
        }
        EvlelorHSAnimation.state.TimeScale = 1f;

        EvlelorHSAnimation.skeleton.SetBonesToSetupPose();
        yield return HomeScreenFuel.delayEndOfFrame;
        EvlelorHSAnimation.state.GetCurrent(0).time = 4.3f;
        EvlelorHSAnimation.skeleton.SetAttachment("R_Thigh", "R_Thigh_Defautl");
        EvlelorHSAnimation.skeleton.SetAttachment("L_Thigh", "L_Thigh_Defautl");
        EvlelorHSAnimation.skeleton.SetAttachment("R_Foot", "R_Foott_Default");
        EvlelorHSAnimation.skeleton.SetAttachment("L_Foot", "L_Foot_Default");
        EvlelorHSAnimation.state.AddAnimation(0, "shikar_lyingdown_default", true, 0f);
    }

    /// <summary>
    /// Clears HSFruitsEnter.inside and RestrictTrigger after a delay0point2s wait;
    /// ReenableTriggerFunc is the public call that starts it.
    /// </summary>
    private IEnumerator Renabletrigger()
    {
        yield return HomeScreenFuel.delay0point2s;
        this.HSFruitsEnter.inside = false;
        this.RestrictTrigger = false;
    }

    public void ReenableTriggerFunc()
    {
        StartCoroutine(Renabletrigger());
    }

    /// <summary>
    /// Switches only when the texture differs, so repeated calls leave the material unchanged;
    /// GiggleTexture does the same for the pink face.
    /// </summary>
    public void EatTexture()
    {
        if (EatingFaceFixMat.mainTexture != EatingFaceGreenTexture)
        {
            EatingFaceFixMat.SetTexture("_MainTex", EatingFaceGreenTexture);
        }
    }
    public void GiggleTexture()
    {
        if (EatingFaceFixMat.mainTexture != EatingFacePinkTexture)
        {
            EatingFaceFixMat.SetTexture("_MainTex", EatingFacePinkTexture);
        }
    }
    
    /// <summary>
    /// The wait is length divided by the speed read at the start, so 3 at 1.5 waits 2 s. Afterwards
    /// the speed returns to 1 only if it is still one of the giggle speeds; any other speed set in
    /// the meantime is left alone.
    /// </summary>
    public IEnumerator ResetAnimationTimeScale(float length)
    {
        yield return new WaitForSeconds(length/EvlelorHSAnimation.state.TimeScale);
        if (EvlelorHSAnimation.state.TimeScale == 1.5f || EvlelorHSAnimation.state.TimeScale == 1.2f)
        {
            EvlelorHSAnimation.state.TimeScale = 1f;
        }
    }

    /// <summary>
    /// Label k, counted from 1, gets the language's font and the YOUHAVE text with the count saved
    /// under POWERk, so four labels read POWER1 to POWER4; each of those keys must exist in P1Items
    /// or the lookup throws.
    /// </summary>
    public void UpdateYouHave()
    {
        for (int i = 1; i <= YouHaveArr.Length; i++)
        {
            YouHaveArr[i - 1].font = LanguageManager.Instance.FontInUse;
            YouHaveArr[i-1].SetText(LanguageManager.Instance.LMan.getString("YOUHAVE") + " " + DesiPlayerPrefs.Instance.P1Items["POWER" + i]);
        }
    }
    /// <summary>
    /// Builds the coin-shop tiles by cloning Container2Obj1: fifteen clones beside it for PROD2 to
    /// PROD16 and fourteen in Container4 for PROD17 to PROD30, each with its sprite, name, price
    /// and buy button. With reset, the tiles of an earlier build are removed first; the call ends
    /// by gathering the price labels and marking owned items.
    /// </summary>
    public void ShopSetter(bool reset)
    {
        if (reset)
        {
            // The first three children of the tile parent and the first two of Container4 are
            // kept; every child after them is removed.
            Transform CoinUI = Container2Obj1.transform.parent;
            int ICount = CoinUI.childCount;
            // Destroy takes effect at the end of the frame, so the child indices stay valid for
            // the whole loop. The clones are switched off at once, so the price labels gathered
            // below are the new tiles' only.
            for (int i = 3; i <= ICount - 1; i++)
            {
                CoinUI.GetChild(i).gameObject.SetActive(false);
                Destroy(CoinUI.GetChild(i).gameObject);
            }
            CoinUI = Container4.transform;
            ICount = CoinUI.childCount;
            for (int i = 2; i <= ICount - 1; i++)
            {
                CoinUI.GetChild(i).gameObject.SetActive(false);
                Destroy(CoinUI.GetChild(i).gameObject);
            }
        }
        
        UpdateYouHave();
        // Without PREMIUM the premium container is shown and every other container sits 3.5 units
        // lower, for example Container4 at -30 instead of -26.5.
        if (!DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM"))
        {
            Container1.SetActive(true);
            ContainerCoins.transform.localPosition = new Vector3(0f, -6.12f, 0f);
            ContainerPowerUps.transform.localPosition = new Vector3(0f, -8.55f, 0f);
            Container2Obj1.transform.parent.localPosition = new Vector3(0f, -11.4f, 0f);
            Container3.transform.localPosition = new Vector3(0f, -23.25f, 0f);
            Container4.transform.localPosition = new Vector3(0f, -30f, 0f);
            //premium container
        }
        else
        {
            Container1.SetActive(false);
            ContainerCoins.transform.localPosition = new Vector3(0f, -2.62f, 0f);
            ContainerPowerUps.transform.localPosition = new Vector3(0f, -5.05f, 0f);
            Container2Obj1.transform.parent.localPosition = new Vector3(0f, -7.9f, 0f);
            Container3.transform.localPosition = new Vector3(0f, -19.75f, 0f);
            Container4.transform.localPosition = new Vector3(0f, -26.5f, 0f);
        }
        // Clearing the template's button before the loop and adding its PROD1 listener after it
        // keeps a single PROD1 listener however often ShopSetter runs.
        Container2Obj1.transform.Find("CLICKER").GetComponent<Button>().onClick.RemoveAllListeners();
        int toggle = 0;
        // Two-column grid: clone 1 sits on the right at row 1, then each even i goes left (x
        // -1.82) and the next odd i right (x 0.73) on the same row. Row is i minus toggle, which
        // counts the odd clones from 3 on, so i 2 and 3 sit at y -2.8, 4 and 5 at -4.2, and 14 and
        // 15 at -1.4 times 8 = -11.2.
        for (int i = 1; i < 16; i++)
        {
            GameObject spawnc2 = Instantiate(Container2Obj1, new Vector3(0f, 0f), Quaternion.identity);
            spawnc2.transform.SetParent(Container2Obj1.transform.parent);
            spawnc2.transform.localScale = new Vector3(1f, 1f, 1f);
            if (i == 1)
            {
                spawnc2.transform.localPosition = new Vector3(0.73f, -1.4f, 0f);
            }
            else if (i % 2 == 0)
            {
                spawnc2.transform.localPosition = new Vector3(-1.82f, -1.4f * (i - toggle), 0f);
            }
            else
            {
                if (i == 3)
                {
                    toggle = 0;
                }
                spawnc2.transform.localPosition = new Vector3(0.73f, -1.4f * (i - ++toggle), 0f);
            }
            // Clone i shows sprite PROD[i] and becomes product i + 1; iplusone is declared inside
            // the loop, so each button's lambda keeps its own code.
            spawnc2.transform.Find("image").GetComponent<SpriteRenderer>().sprite = PROD[i];
            Transform s2c = spawnc2.transform.Find("PNAME1");
            string iplusone = (i + 1).ToString();
            s2c.name = "PNAME" + iplusone;
            // The child is renamed before its name is read, so the language key and the price key
            // follow the new code, for example PNAME5 and PROD5 when i is 4.
            s2c.GetComponent<TextMeshPro>().SetText(LanguageManager.Instance.LMan.getString(s2c.name));
            s2c = spawnc2.transform.Find("PROD1");
            s2c.name = "PROD" + iplusone;
            s2c.GetComponent<TextMeshPro>().SetText(DesiPlayerPrefs.Instance.Prices[s2c.name].ToString());
            spawnc2.transform.Find("CLICKER").GetComponent<Button>().onClick.AddListener(() => PURCHASECONFIRM("PROD" + iplusone));
        }
        Container2Obj1.transform.Find("CLICKER").GetComponent<Button>().onClick.AddListener(() => PURCHASECONFIRM("PROD1"));
        toggle = 0;
        // Second grid in Container4: odd i go left and the next even i right on row (i + 1) / 2,
        // so i 1 and 2 share y -1.4 and i 13 and 14 share -9.8. Clone i shows PROD[i + 15] and
        // becomes product i + 16, giving PROD17 to PROD30.
        for (int i = 1; i < 15; i++)
        {
            GameObject spawnc2 = Instantiate(Container2Obj1, new Vector3(0f, 0f), Quaternion.identity);
            spawnc2.transform.SetParent(Container4.transform);
            spawnc2.transform.localScale = new Vector3(1f, 1f, 1f);
            if (i % 2 != 0)
            {
                if (i == 1)
                {
                    toggle = 0;
                }
                spawnc2.transform.localPosition = new Vector3(-1.82f, -1.4f * (i - toggle), 0f);
            }
            else
            {
                spawnc2.transform.localPosition = new Vector3(0.73f, -1.4f * (i - ++toggle), 0f);
            }
            spawnc2.transform.Find("image").GetComponent<SpriteRenderer>().sprite = PROD[i + 15];
            Transform s2c = spawnc2.transform.Find("PNAME1");
            string iplusincrementedtoggle = (i + 16).ToString();
            s2c.name = "PNAME" + iplusincrementedtoggle;
            s2c.GetComponent<TextMeshPro>().SetText(LanguageManager.Instance.LMan.getString(s2c.name));
            s2c = spawnc2.transform.Find("PROD1");
            s2c.name = "PROD" + iplusincrementedtoggle;
            s2c.GetComponent<TextMeshPro>().SetText(DesiPlayerPrefs.Instance.Prices[s2c.name].ToString());
            spawnc2.transform.Find("CLICKER").GetComponent<Button>().onClick.AddListener(() => PURCHASECONFIRM("PROD" + iplusincrementedtoggle));
        }

        // Tagged labels are gathered from the whole scene, including any outside these two grids.
        PricesGOArray = GameObject.FindGameObjectsWithTag("PRICES");
        for (int i = 0; i < PricesGOArray.Length; i++)
        {
            if (DesiPlayerPrefs.Instance.P1Items.ContainsKey(PricesGOArray[i].name))
            {
                // Owned items get their purchased mark; the refills PROD37 to PROD40 are never
                // marked.
                if (PricesGOArray[i].name != "PROD37" && PricesGOArray[i].name != "PROD38" && PricesGOArray[i].name != "PROD39" && PricesGOArray[i].name != "PROD40")
                {
                    PricesGOArray[i].transform.parent.Find("purchased").GetComponent<SpriteRenderer>().enabled = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Closes the buy-more popup, then compares amount with EvlelorCoins, equal being enough. When
    /// it fits, the same amount goes to both the coin decrement and dosauGEMSGALORE coroutines and
    /// the data is uploaded; otherwise the MIDDLE variant of the not-enough-coins popup opens with
    /// the error sound.
    /// </summary>
    public void GemsBuyer(int amount)
    {
        HomeScreenFuel.GemsBuyMoreCancel();
        if (amount <= DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]))
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(PurchaseSFX, 0.9f);
            }
            FirebaseAnalytics.LogEvent("PRODUCTBUY", "GEMS (amount)", amount);
            StartCoroutine(HomeScreenFuel.COINSDECREMENT(amount));
            StartCoroutine(HomeScreenFuel.dosauGEMSGALORE(amount));
            DesiPlayerPrefs.Instance.UploadData();
        }
        else
        {
            HomeScreenFuel.NotEnoughCoinsPopUp("MIDDLE");
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (DesiPlayerPrefs.Instance.HomeScreenFuel.ERRORSFX, 0.9f);
            }
        }
    }

    /// <summary>
    /// Hides the celebration 3 s after ProductBuyer shows it.
    /// </summary>
    IEnumerator PurchaseCelebDeactivate()
    {
        yield return new WaitForSeconds(3f);
        PurchaseCeleb.SetActive(false);
    }

    /// <summary>
    /// Completes the purchase chosen in PURCHASECONFIRM, which must run first to set PRODUCTCODE;
    /// the coin check happened there and is not repeated here.
    /// </summary>
    public void ProductBuyer()
    {
        HomeScreenFuel.ShopConfirmCancel();
        PurchaseCeleb.SetActive(true);
        StartCoroutine(PurchaseCelebDeactivate());
        if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) {
            DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(PurchaseSFX, 0.9f);
        }
        if (PRODUCTCODE != "PROD37" && PRODUCTCODE != "PROD38" && PRODUCTCODE != "PROD39" && PRODUCTCODE != "PROD40")
        {
            // Ownership saves the number after the D, so PROD12 stores "12"; the same number picks
            // the PNAME key for the analytics event.
            DesiPlayerPrefs.Instance.P1Items[PRODUCTCODE] = PRODUCTCODE.Split('D')[1];
            StartCoroutine(HomeScreenFuel.COINSDECREMENT(DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.Prices[PRODUCTCODE])));
            // Only the first label with the matching name gets its purchased mark.
            for (int i = 0; i < PricesGOArray.Length; i++)
            {
                if (PricesGOArray[i].name == PRODUCTCODE)
                {
                    PricesGOArray[i].transform.parent.Find("purchased").GetComponent<SpriteRenderer>().enabled = true;
                    break;
                }
            }
            // The inventory counter starts at 1 or goes up by one, and the badge shows it with a +
            // above 9 as in Start.
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("InvNoti"))
            {
                DesiPlayerPrefs.Instance.es2data.Add("InvNoti", 1);
            }
            else
            {
                int temp = DesiPlayerPrefs.Instance.es2data.Load<int>("InvNoti");
                DesiPlayerPrefs.Instance.es2data.Add("InvNoti", ++temp);
            }
            HomeScreenFuel.InvNoti.transform.parent.gameObject.SetActive(true);
            int InvNotiint = DesiPlayerPrefs.Instance.es2data.Load<int>("InvNoti");
            if(InvNotiint > 9){
                HomeScreenFuel.InvNoti.SetText("+" + InvNotiint);
            } else {
                HomeScreenFuel.InvNoti.SetText(InvNotiint.ToString());
            }
            
            FirebaseAnalytics.LogEvent("PRODUCTBUY", LanguageManager.Instance.LMan.getString("PNAME"+PRODUCTCODE.Split('D')[1]), null);
            DesiPlayerPrefs.Instance.SaveES2Data();
            // The inventory object is switched on only for the InventorySetter(true) call and off
            // again.
            HomeScreenFuel.Inventory.gameObject.SetActive(true);
            HomeScreenFuel.InventorySetter(true);
            HomeScreenFuel.Inventory.gameObject.SetActive(false);
            DesiPlayerPrefs.Instance.UploadData();
        }
        else
        {
            // Refills add 5 to the matching POWER count, so POWER1 at "3" becomes "8"; they are
            // not saved as owned, so they can be bought again.
            if (PRODUCTCODE == "PROD37")
            {
                int temp = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER1"]) + 5;
                DesiPlayerPrefs.Instance.P1Items["POWER1"] = temp .ToString();
                FirebaseAnalytics.LogEvent("PRODUCTBUY", "POWER1", null);
            } else if (PRODUCTCODE == "PROD38")
            {
                int temp = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER2"]) + 5;
                DesiPlayerPrefs.Instance.P1Items["POWER2"] = temp.ToString();
                FirebaseAnalytics.LogEvent("PRODUCTBUY", "POWER2", null);
            } else if (PRODUCTCODE == "PROD39")
            {
                int temp = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER3"]) + 5;
                DesiPlayerPrefs.Instance.P1Items["POWER3"] = temp.ToString();
                FirebaseAnalytics.LogEvent("PRODUCTBUY", "POWER3", null);
            } else if (PRODUCTCODE == "PROD40")
            {
                int temp = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["POWER4"]) + 5;
                DesiPlayerPrefs.Instance.P1Items["POWER4"] = temp.ToString();
                FirebaseAnalytics.LogEvent("PRODUCTBUY", "POWER4", null);
            }
            StartCoroutine(HomeScreenFuel.COINSDECREMENT(DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.Prices[PRODUCTCODE])));
            UpdateYouHave();
            DesiPlayerPrefs.Instance.UploadData();
        }
    }

    /// <summary>
    /// Owned non-refill items open the already-purchased popup. Otherwise the price is compared
    /// with EvlelorCoins, equal being enough: on success the code is kept in PRODUCTCODE and the
    /// confirm popup opens, with no coins moving until ProductBuyer, and too few coins play the
    /// error sound and open the RIGHT variant of the popup.
    /// </summary>
    public void PURCHASECONFIRM(string PRODUCTCODEinput)
    {
        if (DesiPlayerPrefs.Instance.P1Items.ContainsKey(PRODUCTCODEinput) == true && PRODUCTCODEinput != "PROD37" && PRODUCTCODEinput != "PROD38" && PRODUCTCODEinput != "PROD39" && PRODUCTCODEinput != "PROD40")
        {
            HomeScreenFuel.ItemAlreadyPurchased();
        }
        else
        {
            if (DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.Prices[PRODUCTCODEinput]) <= DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]))
            {
                PRODUCTCODE = PRODUCTCODEinput;
                HomeScreenFuel.ShopConfirmPopUp();
            }
            else
            {
                if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (DesiPlayerPrefs.Instance.HomeScreenFuel.ERRORSFX, 0.9f);
            }
                HomeScreenFuel.NotEnoughCoinsPopUp("RIGHT");
            }
        }
    }

    /// <summary>
    /// Buys one fruit with gems. The pear (PR) is always available at 5; RA, GA, MG, OR, PM and BB
    /// need the tags MINIL1MEDAL to MINIL6MEDAL in that order and cost 7, 7, 10, 12, 15 and 20. A
    /// missing medal opens the unlock popup with that number and returns before anything is
    /// charged.
    /// </summary>
    public void FruitPurchase(string fruitName)
    {
        int price = 0;
        if (fruitName == "PR")
        {
            price = 5;
            // In tutorial mode the pear purchase hides the two tutorial popups, enables the side
            // bar's collider, plays the swipe pointer and moves the arrow to its next spot.
            if (DesiPlayerPrefs.Instance.HomeScreenFuel.TUTMODE)
            {
                Transform getTutPopUpPARENT = HomeScreenFuel.TutPopUp.transform.parent;
                getTutPopUpPARENT.GetChild(0).gameObject.SetActive(false);
                getTutPopUpPARENT.GetChild(1).gameObject.SetActive(false);
                HomeScreenFuel.SlideSideBars.GetComponent<PolygonCollider2D>().enabled = true;
                HomeScreenFuel.ArrowTUT.GetChild(0).GetComponent<Animation>().Play("PointerSwipe");
                StartCoroutine(DesiPlayerPrefs.Instance.HomeScreenFuel.LerpTutArrow(new Vector3(-2.02f, -0.19f, 0), -90f));
            }
        }
        else if (fruitName == "RA")
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MINIL1MEDAL"))
            {
                HomeScreenFuel.FruitsUnlockedPopUp(1);
                return;
            }
            else
            {
                price = 7;
            }
        }
        else if (fruitName == "GA")
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MINIL2MEDAL"))
            {
                HomeScreenFuel.FruitsUnlockedPopUp(2);
                return;
            }
            else
            {
                price = 7;
            }
        }
        else if (fruitName == "MG")
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MINIL3MEDAL"))
            {
                HomeScreenFuel.FruitsUnlockedPopUp(3);
                return;
            }
            else
            {
                price = 10;
            }
        }
        else if (fruitName == "OR")
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MINIL4MEDAL"))
            {
                HomeScreenFuel.FruitsUnlockedPopUp(4);
                return;
            }
            else
            {
                price = 12;
            }
        }
        else if (fruitName == "PM")
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MINIL5MEDAL"))
            {
                HomeScreenFuel.FruitsUnlockedPopUp(5);
                return;
            }
            else
            {
                price = 15;
            }
        }
        else if (fruitName == "BB")
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("MINIL6MEDAL"))
            {
                HomeScreenFuel.FruitsUnlockedPopUp(6);
                return;
            }
            else
            {
                price = 20;
            }
        }

        int gemsAmmount = DesiPlayerPrefs.Instance.IntParseFast(DesiPlayerPrefs.Instance.P1Items["Gems"]);
        // Equal is enough; with too few gems the side bars are hidden and the buy-more prompt
        // opens.
        if (gemsAmmount >= price)
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX")) {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot (PurchaseSFX, 0.9f);
            }
            gemsAmmount -= price;
            DesiPlayerPrefs.Instance.P1Items["Gems"] = gemsAmmount.ToString();

            // gemsAmmount is reused for the new hunger timer: the saved timer plus price times 40,
            // so 300 + 5 times 40 = 500 for a pear. It is saved as the full-bar value, the P1
            // timer and the runtime timer, and NextHunger is now plus that timer.
            gemsAmmount = DesiPlayerPrefs.Instance.es2dataProfiles.Load<int>("P1EvlelorHungerTimer") + (price * 40);

            DesiPlayerPrefs.Instance.es2data.Add("FullBarHungerTimer", gemsAmmount);//the SAVE in es2 profiles is changed for increasing timer after fruit pur

            DateTime baseUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); //base time in UTC
            int currentTs = (int)(DateTime.UtcNow - baseUTC).TotalSeconds;

            DesiPlayerPrefs.Instance.es2dataProfiles.Add("Current", currentTs); // Just in case if not done till now
            DesiPlayerPrefs.Instance.es2dataProfiles.Add("NextHunger", (currentTs + gemsAmmount));
            DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1EvlelorHungerTimer", gemsAmmount);
            DesiPlayerPrefs.Instance.EvlelorHungerTimer = gemsAmmount;//shopping to update hunger

            // TotalF rises before the record is written, so the new fruit becomes the last F
            // entry, and DropFruit names its object after the same key.
            int avar = DesiPlayerPrefs.Instance.es2data.Load<int>("TotalF");
            avar++;
            DesiPlayerPrefs.Instance.es2data.Add("TotalF", (int)Mathf.Clamp(avar, 0f, Mathf.Infinity));
            // Position is random within x 1.2 to 2.25 and y -1.46 to 0.87, rounded to one decimal,
            // with rotation in whole degrees; the record is written as NAME;X/Y,ROT in invariant
            // culture, for example "MG;1.7/-0.4,213", which Start parses back.
            float xPOS = (float)System.Math.Round(UnityEngine.Random.Range(1.2f, 2.25f), 1); //drop fruit
            float yPOS = (float)System.Math.Round(UnityEngine.Random.Range(-1.46f, 0.87f), 1);
            float zROT = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 360f));
            DesiPlayerPrefs.Instance.es2data.Add("F" + avar, fruitName + ";" + xPOS.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + yPOS.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + zROT.ToString(System.Globalization.CultureInfo.InvariantCulture));
            HomeScreenFuel.GemsTMP2.text = DesiPlayerPrefs.Instance.P1Items["Gems"];
            HomeScreenFuel.GemsQuanityTxtUGUI.text = DesiPlayerPrefs.Instance.P1Items["Gems"];
            DesiPlayerPrefs.Instance.hungerzero = false;
            DesiPlayerPrefs.Instance.SaveES2Data();
            DesiPlayerPrefs.Instance.SaveES2ProfilesData();
            // Both stores are saved before the fruit spawns; with the animation on, DropFruit
            // never refuses, since only restores can be refused.
            DesiPlayerPrefs.Instance.Notify();
            DropFruit(fruitName, "F" + avar, xPOS, yPOS, zROT, true);
            FirebaseAnalytics.LogEvent("FRUITPURCHASE", fruitName, null);
        }
        else
        {
            StartCoroutine(HomeScreenFuel.SlideSideBars.RollxHide());
            HomeScreenFuel.GemsBuyMoreClickHSLess();
        }
    }

    /// <summary>
    /// Eating time matches the gem price times 40: PR 200, RA and GA 280, MG 400, OR 480, PM 600,
    /// BB 800. It is added to sumhealths first; a restore (dropAnimate false) whose running sum
    /// reaches EvlelorHungerTimer removes its record and returns -1 without spawning. Otherwise the
    /// fruit is spawned from the pool, placed, named and queued, and 0 is returned.
    /// </summary>
    public int DropFruit(string FruitName, string spawnname, float xPOS, float yPOS, float zROT, bool dropAnimate)
    {
        GameObject fruit = null;
        int MAXTIME = -1;
        if (FruitName == "PR")
        {
            MAXTIME = 5;
        }
        else if (FruitName == "RA")
        {
            MAXTIME = 7;
        }
        else if (FruitName == "GA")
        {
            MAXTIME = 7;
        }
        else if (FruitName == "MG")
        {
            MAXTIME = 10;
        }
        else if (FruitName == "OR")
        {
            MAXTIME = 12;
        }
        else if (FruitName == "PM")
        {
            MAXTIME = 15;
        }
        else if (FruitName == "BB")
        {
            MAXTIME = 20;
        }
        MAXTIME *= 40;

        sumhealths += MAXTIME;

        // Purchases skip this check, so a bought fruit is placed even past the timer.
        if (!dropAnimate && sumhealths >= DesiPlayerPrefs.Instance.EvlelorHungerTimer)
        {
            DesiPlayerPrefs.Instance.es2data.loadedData.Remove(spawnname);
            return -1;
        }
        if (FruitName == "PR")
        {
            fruit = SimplePool.Spawn(Pear, new Vector3(xPOS, yPOS), Quaternion.identity);
        }
        else if (FruitName == "RA")
        {
            fruit = SimplePool.Spawn(RedApple, new Vector3(xPOS, yPOS), Quaternion.identity);
        }
        else if (FruitName == "GA")
        {
            fruit = SimplePool.Spawn(GreenApple, new Vector3(xPOS, yPOS), Quaternion.identity);
        }
        else if (FruitName == "MG")
        {
            fruit = SimplePool.Spawn(Mango, new Vector3(xPOS, yPOS), Quaternion.identity);
        }
        else if (FruitName == "OR")
        {
            fruit = SimplePool.Spawn(Orange, new Vector3(xPOS, yPOS), Quaternion.identity);
        }
        else if (FruitName == "PM")
        {
            fruit = SimplePool.Spawn(Persimmon, new Vector3(xPOS, yPOS), Quaternion.identity);
        }
        else if (FruitName == "BB")
        {
            fruit = SimplePool.Spawn(BlackBerry, new Vector3(xPOS, yPOS), Quaternion.identity);
        }

        // All fruit share Pear's parent; the local position set next replaces the position given
        // to Spawn.
        fruit.transform.parent = Pear.transform.parent;
        fruit.transform.rotation = Quaternion.Euler(0f, 0f, zROT);

        fruit.transform.localPosition = new Vector3(xPOS, yPOS, 0f);

        fruit.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        // The name, for example F3;PR, is the PlayerPrefs key checked below and in
        // EatFruitsSpriteReduce, and its code part picks the sprite set there.
        fruit.name = spawnname + ";" + FruitName;
        // On restore, a fruit whose name exists as a PlayerPrefs key is spawned switched off but
        // still queued.
        if (!dropAnimate && PlayerPrefs.HasKey(fruit.name))
        {
            fruit.SetActive(false);
        }
        if (dropAnimate == true)
        {
            fruit.GetComponent<FruitDropAnim>().enabled = true;
        }
        // Child 0's sprite is the one EatFruitsSpriteReduce swaps frame by frame.
        FruitsLaidDown.Add(fruit.transform.GetChild(0).GetComponent<SpriteRenderer>());
        FruitsHealth.Add(MAXTIME);

        // Only the first queued fruit sets eatduration here; later fruit get theirs when they
        // reach the front.
        if (FruitsHealth.Count == 1)
        {
            DesiPlayerPrefs.Instance.eatduration = Mathf.RoundToInt(FruitsHealth[0] / 5f);
        }
        return 0;
    }
    /// <summary>
    /// Advances one bite on the front fruit: each call moves frameindex on, and values 0 to 4 show
    /// the matching eating sprite. At 5, or once the hunger timer is at or below 0, the fruit is
    /// finished; a front fruit whose eating time is at or below 0 is finished too and its
    /// PlayerPrefs key deleted.
    /// </summary>
    public void EatFruitsSpriteReduce()
    {
        DesiPlayerPrefs.Instance.tempcountereat = 0;

        frameindex++;

        if (frameindex == 5 || DesiPlayerPrefs.Instance.EvlelorHungerTimer <= 0)
        {
            FirebaseAnalytics.LogEvent("FRUITEATEN", "Eaten", null);
            int countf = DesiPlayerPrefs.Instance.es2data.Load<int>("TotalF");
            frameindex = -1;
            // Finishing shifts the saved records down: with TotalF 3 and F1 PR, F2 MG, F3 BB, F1
            // becomes MG, F2 becomes BB, F3 is removed and TotalF drops to 2, clamped at 0.
            for (int i = 2; i <= countf; i++)
            {
                DesiPlayerPrefs.Instance.es2data.Add("F" + Mathf.Clamp(i - 1, 0, Mathf.Infinity), DesiPlayerPrefs.Instance.es2data.Load<string>("F" + i));
            }
            DesiPlayerPrefs.Instance.es2data.loadedData.Remove("F" + countf);
            DesiPlayerPrefs.Instance.es2data.Add("TotalF", (int)Mathf.Clamp(countf - 1, 0, Mathf.Infinity));
            // The front fruit is hidden and dropped from both queues, and the next fruit's eating
            // time sets eatduration.
            if (FruitsLaidDown.Count > 0)
            {
                FruitsLaidDown[0].transform.parent.gameObject.SetActive(false);
                FruitsLaidDown.RemoveAt(0);
            }
            if (FruitsHealth.Count > 0)
            {
                FruitsHealth.RemoveAt(0);
                if (FruitsHealth.Count > 0)
                {
                    DesiPlayerPrefs.Instance.eatduration = Mathf.RoundToInt(FruitsHealth[0] / 5f);
                }
            }
            // Besides the in-memory stores, the hunger timer and the new TotalF are written
            // straight to their save files with ES2.Save, and the last F tag is deleted there too.
            DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1EvlelorHungerTimer", DesiPlayerPrefs.Instance.EvlelorHungerTimer);
            ES2.Save(DesiPlayerPrefs.Instance.EvlelorHungerTimer, "profile.aob?tag=P1EvlelorHungerTimer&encrypt=true&password=YOUR_ES2_PASSWORD");
            ES2.Save((int)Mathf.Clamp(countf - 1, 0, Mathf.Infinity), "P1.aob?tag=TotalF");
            ES2.Delete("P1.aob?tag=F" + countf);
        }
        else if (FruitsHealth.Count > 0 && FruitsHealth[0] <= 0)
        {
            // Same removal as above without the analytics event, plus deleting the finished
            // fruit's PlayerPrefs key.
            int countf = DesiPlayerPrefs.Instance.es2data.Load<int>("TotalF");
            frameindex = -1;
            for (int i = 2; i <= countf; i++)
            {
                DesiPlayerPrefs.Instance.es2data.Add("F" + Mathf.Clamp(i - 1, 0, Mathf.Infinity), DesiPlayerPrefs.Instance.es2data.Load<string>("F" + i));
            }
            DesiPlayerPrefs.Instance.es2data.loadedData.Remove("F" + countf);
            DesiPlayerPrefs.Instance.es2data.Add("TotalF", (int)Mathf.Clamp(countf - 1, 0, Mathf.Infinity));
            if (FruitsLaidDown.Count > 0)
            {
                if (PlayerPrefs.HasKey(FruitsLaidDown[0].transform.parent.name))
                {
                    PlayerPrefs.DeleteKey(FruitsLaidDown[0].transform.parent.name);
                }
                FruitsLaidDown[0].transform.parent.gameObject.SetActive(false);
                FruitsLaidDown.RemoveAt(0);
            }
            if (FruitsHealth.Count > 0)
            {
                FruitsHealth.RemoveAt(0);
                if (FruitsHealth.Count > 0)
                {
                    DesiPlayerPrefs.Instance.eatduration = Mathf.RoundToInt(FruitsHealth[0] / 5f);
                }
            }
            DesiPlayerPrefs.Instance.es2dataProfiles.Add("P1EvlelorHungerTimer", DesiPlayerPrefs.Instance.EvlelorHungerTimer);
            ES2.Save(DesiPlayerPrefs.Instance.EvlelorHungerTimer, "profile.aob?tag=P1EvlelorHungerTimer&encrypt=true&password=YOUR_ES2_PASSWORD");
            ES2.Save((int)Mathf.Clamp(countf - 1, 0, Mathf.Infinity), "P1.aob?tag=TotalF");
            ES2.Delete("P1.aob?tag=F" + countf);
        }
        // After a finish frameindex is -1, so no sprite changes on that call; otherwise the sprite
        // set is chosen by the code in the object's name, so F2;MG uses MangoSprites.
        if (FruitsHealth.Count > 0 && frameindex >= 0 && FruitsLaidDown[0] != null)
        {
            if (FruitsLaidDown[0].transform.parent.name.Contains("PR"))
            {
                FruitsLaidDown[0].sprite = PearSprites[frameindex];
            }
            else if (FruitsLaidDown[0].transform.parent.name.Contains("RA"))
            {
                FruitsLaidDown[0].sprite = RedAppleSprites[frameindex];
            }
            else if (FruitsLaidDown[0].transform.parent.name.Contains("GA"))
            {
                FruitsLaidDown[0].sprite = GreenAppleSprites[frameindex];
            }
            else if (FruitsLaidDown[0].transform.parent.name.Contains("MG"))
            {
                FruitsLaidDown[0].sprite = MangoSprites[frameindex];
            }
            else if (FruitsLaidDown[0].transform.parent.name.Contains("OR"))
            {
                FruitsLaidDown[0].sprite = OrangeSprites[frameindex];
            }
            else if (FruitsLaidDown[0].transform.parent.name.Contains("PM"))
            {
                FruitsLaidDown[0].sprite = PersimmonSprites[frameindex];
            }
            else if (FruitsLaidDown[0].transform.parent.name.Contains("BB"))
            {
                FruitsLaidDown[0].sprite = BlackBerrySprites[frameindex];
            }
        }
    }

    /// <summary>
    /// The Duck key's presence in P1Wearables marks the duck as shown; each call flips it, and only
    /// turning it on is logged.
    /// </summary>
    public void Duck()
    {
        if (!DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Duck"))
        {
            FirebaseAnalytics.LogEvent("DUCK", "Duck", null);
            DuckGo.SetActive(true);
            DesiPlayerPrefs.Instance.P1Wearables["Duck"] = "1";
        }
        else
        {
            DuckGo.SetActive(false);
            DesiPlayerPrefs.Instance.P1Wearables.Remove("Duck");
        }
    }

    /// <summary>
    /// Choosing the flag already shown hides it and removes the key; any other code shows the flag,
    /// with PROD18 to PROD30 mapping to FlagImages 0 to 12, the index being the number minus 18, so
    /// PROD21 uses FlagImages[3].
    /// </summary>
    public void Flag(string PRODUCTCODE)
    {
        if (!DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Flag") || DesiPlayerPrefs.Instance.P1Wearables["Flag"] != PRODUCTCODE)
        {
            FirebaseAnalytics.LogEvent("FLAG", PRODUCTCODE, null);
            FlagRend.gameObject.SetActive(true);
            DesiPlayerPrefs.Instance.P1Wearables["Flag"] = PRODUCTCODE;
            if (PRODUCTCODE == "PROD18")
            {
                FlagRend.sprite = FlagImages[0];
            }
            else if (PRODUCTCODE == "PROD19")
            {
                FlagRend.sprite = FlagImages[1];
            }
            else if (PRODUCTCODE == "PROD20")
            {
                FlagRend.sprite = FlagImages[2];
            }
            else if (PRODUCTCODE == "PROD21")
            {
                FlagRend.sprite = FlagImages[3];
            }
            else if (PRODUCTCODE == "PROD22")
            {
                FlagRend.sprite = FlagImages[4];
            }
            else if (PRODUCTCODE == "PROD23")
            {
                FlagRend.sprite = FlagImages[5];
            }
            else if (PRODUCTCODE == "PROD24")
            {
                FlagRend.sprite = FlagImages[6];
            }
            else if (PRODUCTCODE == "PROD25")
            {
                FlagRend.sprite = FlagImages[7];
            }
            else if (PRODUCTCODE == "PROD26")
            {
                FlagRend.sprite = FlagImages[8];
            }
            else if (PRODUCTCODE == "PROD27")
            {
                FlagRend.sprite = FlagImages[9];
            }
            else if (PRODUCTCODE == "PROD28")
            {
                FlagRend.sprite = FlagImages[10];
            }
            else if (PRODUCTCODE == "PROD29")
            {
                FlagRend.sprite = FlagImages[11];
            }
            else if (PRODUCTCODE == "PROD30")
            {
                FlagRend.sprite = FlagImages[12];
            }
        }
        else
        {
            FlagRend.gameObject.SetActive(false);
            DesiPlayerPrefs.Instance.P1Wearables.Remove("Flag");
        }
    }

    /// <summary>
    /// Filters are exclusive: PROD34, PROD35 and PROD36 each show one of FiltersArr[0] to [2] and
    /// hide the other two, and picking the active code again hides all three and removes the key.
    /// </summary>
    public void Filters(string PRODUCTCODE)
    {
        if (!DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Filters") || DesiPlayerPrefs.Instance.P1Wearables["Filters"] != PRODUCTCODE)
        {
            DesiPlayerPrefs.Instance.P1Wearables["Filters"] = PRODUCTCODE;
            if (PRODUCTCODE == "PROD34")
            {
                FirebaseAnalytics.LogEvent("FILTER", "Hudson Filter", null);
                FiltersArr[0].SetActive(true);
                FiltersArr[1].SetActive(false);
                FiltersArr[2].SetActive(false);
            }
            else if (PRODUCTCODE == "PROD35")
            {
                FirebaseAnalytics.LogEvent("FILTER", "Nashville Filter", null);
                FiltersArr[0].SetActive(false);
                FiltersArr[1].SetActive(true);
                FiltersArr[2].SetActive(false);
            }
            else if (PRODUCTCODE == "PROD36")
            {
                FirebaseAnalytics.LogEvent("FILTER", "Sepia Filter", null);
                FiltersArr[0].SetActive(false);
                FiltersArr[1].SetActive(false);
                FiltersArr[2].SetActive(true);
            }
        }
        else
        {
            FiltersArr[0].SetActive(false);
            FiltersArr[1].SetActive(false);
            FiltersArr[2].SetActive(false);
            DesiPlayerPrefs.Instance.P1Wearables.Remove("Filters");
        }

    }

    /// <summary>
    /// Toggles Jhalar under the Lights key; only turning it on is logged.
    /// </summary>
    public void Lights()
    {
        if (!DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Lights"))
        {
            FirebaseAnalytics.LogEvent("LIGHTS", "Lights", null);
            Jhalar.SetActive(true);
            DesiPlayerPrefs.Instance.P1Wearables["Lights"] = "1";
        }
        else
        {
            Jhalar.SetActive(false);
            DesiPlayerPrefs.Instance.P1Wearables.Remove("Lights");
        }
    }

    /// <summary>
    /// Same toggle for PondGO under the Pond key.
    /// </summary>
    public void Pond()
    {
        if (!DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("Pond"))
        {
            FirebaseAnalytics.LogEvent("POND", "Pond", null);
            PondGO.SetActive(true);
            DesiPlayerPrefs.Instance.P1Wearables["Pond"] = "1";
        }
        else
        {
            PondGO.SetActive(false);
            DesiPlayerPrefs.Instance.P1Wearables.Remove("Pond");
        }
    }

    /// <summary>
    /// Same toggle for RiverGO under the River key; FadeIn also enables its AudioSource when the
    /// key is present and sound is on.
    /// </summary>
    public void River()
    {
        if (!DesiPlayerPrefs.Instance.P1Wearables.ContainsKey("River"))
        {
            FirebaseAnalytics.LogEvent("RIVER", "River", null);
            RiverGO.SetActive(true);
            DesiPlayerPrefs.Instance.P1Wearables["River"] = "1";
        }
        else
        {
            RiverGO.SetActive(false);
            DesiPlayerPrefs.Instance.P1Wearables.Remove("River");
        }
    }

    /// <summary>
    /// 0, or the number already worn, removes the tie and saves Neck as 0; 1 to 4 load that tie's
    /// texture into Shikar_LyingDown4 and attach the tie. Neck must exist in P1Wearables unless i
    /// is 0, since the indexer throws on a missing key.
    /// </summary>
    public void BowTie(int i)
    {
        if (i == 0 || DesiPlayerPrefs.Instance.P1Wearables["Neck"] == i.ToString())
        {
            EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", null);
            DesiPlayerPrefs.Instance.P1Wearables["Neck"] = "0";
            return;
        }
        else if (i == 1)
        {
            FirebaseAnalytics.LogEvent("BOW_TIE", "1", null);
            // Reading .asset straight after LoadAsync waits for the load to finish, so the texture
            // is set within this call; UnloadUnusedAssets can then free the texture it replaced.
            Shikar_LyingDown4.mainTexture = Resources.LoadAsync<Texture>("Evlelor_LyingdownV6_SOURCE/Shikar_LyingdownV6/Shikar_LyingDown4").asset as Texture;
            EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
            Resources.UnloadUnusedAssets();
        }
        else if (i == 2)
        {
            FirebaseAnalytics.LogEvent("BOW_TIE", "2", null);
            Shikar_LyingDown4.mainTexture = Resources.LoadAsync<Texture>("bowtie2/Shikar_LyingDown4").asset as Texture;
            EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
            Resources.UnloadUnusedAssets();
        }
        else if (i == 3)
        {
            FirebaseAnalytics.LogEvent("BOW_TIE", "3", null);
            Shikar_LyingDown4.mainTexture = Resources.LoadAsync<Texture>("bowtie3/Shikar_LyingDown4").asset as Texture;
            EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
            Resources.UnloadUnusedAssets();
        }
        else if (i == 4)
        {
            FirebaseAnalytics.LogEvent("BOW_TIE", "4", null);
            Shikar_LyingDown4.mainTexture = Resources.LoadAsync<Texture>("bowtie4/Shikar_LyingDown4").asset as Texture;
            EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", "Bow_Tie");
            Resources.UnloadUnusedAssets();
        }
        // Any other i, such as 5, is still saved as Neck without changing the look.
        DesiPlayerPrefs.Instance.P1Wearables["Neck"] = i.ToString();
    }

    /// <summary>
    /// Toggles the Scarf slot on the saved Scarf value "1"; the key must already exist in
    /// P1Wearables.
    /// </summary>
    public void Scarf()
    {
        if (DesiPlayerPrefs.Instance.P1Wearables["Scarf"] != "1")
        {
            FirebaseAnalytics.LogEvent("SCARF", "Scarf", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Scarf", "Scarf");
            DesiPlayerPrefs.Instance.P1Wearables["Scarf"] = "1";
            Resources.UnloadUnusedAssets();
        }
        else
        {
            EvlelorHSAnimation.Skeleton.SetAttachment("Scarf", null);
            DesiPlayerPrefs.Instance.P1Wearables["Scarf"] = "0";
        }
    }

    /// <summary>
    /// The three caps share the Winter_Cap_Back and Winter_Cap_Front slots and differ only in the
    /// textures loaded into Shikar_LyingDown2 and Shikar_LyingDown6, with Cap holding 1, 2 or 3.
    /// Picking the cap already worn clears both slots and saves 0; picking another swaps the
    /// textures in place.
    /// </summary>
    public void WinterCap()
    {
        if (DesiPlayerPrefs.Instance.P1Wearables["Cap"] != "1")
        {
            FirebaseAnalytics.LogEvent("WINTER_CAP", "Winter_Cap", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", "Winter_Cap_Back");
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", "Winter_Cap_Front");
            Shikar_LyingDown2.mainTexture = Resources.LoadAsync<Texture>("Evlelor_LyingdownV6_SOURCE/Shikar_LyingdownV6/Shikar_LyingDown2").asset as Texture;
            Shikar_LyingDown6.mainTexture = Resources.LoadAsync<Texture>("Evlelor_LyingdownV6_SOURCE/Shikar_LyingdownV6/Shikar_LyingDown6").asset as Texture;
            Resources.UnloadUnusedAssets();
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "1";
        }
        else
        {
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", null);
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "0";
        }
    }
    /// <summary>
    /// Cap value 2, with textures from the wintercap2 folder.
    /// </summary>
    public void WinterCap2()
    {
        if (DesiPlayerPrefs.Instance.P1Wearables["Cap"] != "2")
        {
            FirebaseAnalytics.LogEvent("WINTER_CAP2", "Winter_Cap2", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", "Winter_Cap_Back");
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", "Winter_Cap_Front");
            Shikar_LyingDown2.mainTexture = Resources.LoadAsync<Texture>("wintercap2/Shikar_LyingDown2").asset as Texture;
            Shikar_LyingDown6.mainTexture = Resources.LoadAsync<Texture>("wintercap2/Shikar_LyingDown6").asset as Texture;
            Resources.UnloadUnusedAssets();
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "2";
        }
        else
        {
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", null);
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "0";
        }
    }
    /// <summary>
    /// Cap value 3, with textures from the ribbon folder.
    /// </summary>
    public void Ribbon()
    {
        if (DesiPlayerPrefs.Instance.P1Wearables["Cap"] != "3")
        {
            FirebaseAnalytics.LogEvent("RIBBON", "Ribbon", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", "Winter_Cap_Back");
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", "Winter_Cap_Front");
            Shikar_LyingDown2.mainTexture = Resources.LoadAsync<Texture>("ribbon/Shikar_LyingDown2").asset as Texture;
            Shikar_LyingDown6.mainTexture = Resources.LoadAsync<Texture>("ribbon/Shikar_LyingDown6").asset as Texture;
            Resources.UnloadUnusedAssets();
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "3";
        }
        else
        {
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", null);
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "0";
        }
    }

    /// <summary>
    /// Clears the six prop slots on the skeleton only; P1Wearables keeps its values, so the saved
    /// choices stay as they were.
    /// </summary>
    public void NoProps()
    {
        EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", null);
        EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", null);
        EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", null);
        EvlelorHSAnimation.Skeleton.SetAttachment("Scarf", null);
        EvlelorHSAnimation.Skeleton.SetAttachment("Bow_Tie", null);
        EvlelorHSAnimation.Skeleton.SetAttachment("Crown", null);
    }

    /// <summary>
    /// Wearing the pack clears scarf, cap and crown, then puts on specs 1 and bow tie 2 and saves
    /// Pack as 1; taking it off clears the specs and the tie but does not bring back what it
    /// removed.
    /// </summary>
    public void HipsterPack()
    {
        if (DesiPlayerPrefs.Instance.P1Wearables["Pack"] != "1")
        {
            FirebaseAnalytics.LogEvent("HIPSTER_PACK", "Hipster_Pack", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Scarf", null);
            DesiPlayerPrefs.Instance.P1Wearables["Scarf"] = "0";
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", null);
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "0";
            EvlelorHSAnimation.Skeleton.SetAttachment("Crown", null);
            DesiPlayerPrefs.Instance.P1Wearables["Head"] = "0";
            DesiPlayerPrefs.Instance.P1Wearables["Pack"] = "1";


            DesiPlayerPrefs.Instance.P1Wearables["Specs"] = "1";
            EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", ("Wayferers"));
            Shikar_LyingDown3.mainTexture = Resources.LoadAsync<Texture>("SpecsCrown/specs1/Shikar_LyingDown3").asset as Texture;
            // BowTie(0) first resets Neck to 0, so BowTie(2) cannot land in its already-worn
            // branch and take the tie off.
            BowTie(0);
            BowTie(2);
            Resources.UnloadUnusedAssets();
        }
        else
        {
            DesiPlayerPrefs.Instance.P1Wearables["Specs"] = "0";
            DesiPlayerPrefs.Instance.P1Wearables["Pack"] = "0";
            EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", null);
            BowTie(0);
        }
    }

    /// <summary>
    /// headgear 0 is none, 1 the crown with its glow, 2 the crown slot with SpecsTiara textures and
    /// no glow; specsnumber 0 hides the Wayferers slot. Both set the Shikar_LyingDown3 texture, so
    /// each pair loads its own folder: (2, 3) loads SpecsTiara/specs3 and saves Specs 3 and Head 2.
    /// A crown without specs still loads the specs1 texture, and other headgear values change
    /// nothing.
    /// </summary>
    public void SpecsCrownTiara(int headgear, int specsnumber)
    {
        if (headgear == 0)
        {
            EvlelorHSAnimation.Skeleton.SetAttachment("Crown", null);
            DesiPlayerPrefs.Instance.P1Wearables["Head"] = "0";
            CrownGlow.SetActive(false);
            if (specsnumber == 0)
            {
                DesiPlayerPrefs.Instance.P1Wearables["Specs"] = "0";
                EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", null);
            }
            else
            {
                Shikar_LyingDown3.mainTexture = Resources.LoadAsync<Texture>("SpecsCrown/specs" + specsnumber + "/Shikar_LyingDown3").asset as Texture;
                DesiPlayerPrefs.Instance.P1Wearables["Specs"] = specsnumber.ToString();
                EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", ("Wayferers"));
            }
            DesiPlayerPrefs.Instance.P1Wearables["Head"] = "0";
            Resources.UnloadUnusedAssets();
        }
        else if (headgear == 1)
        {
            FirebaseAnalytics.LogEvent("CROWN", "Crown", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Crown", ("Crown"));
            CrownGlow.SetActive(true);
            if (specsnumber == 0)
            {
                Shikar_LyingDown3.mainTexture = Resources.LoadAsync<Texture>("SpecsCrown/specs1/Shikar_LyingDown3").asset as Texture;
                EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", null);
                DesiPlayerPrefs.Instance.P1Wearables["Specs"] = "0";
            }
            else
            {
                Shikar_LyingDown3.mainTexture = Resources.LoadAsync<Texture>("SpecsCrown/specs" + specsnumber + "/Shikar_LyingDown3").asset as Texture;
                DesiPlayerPrefs.Instance.P1Wearables["Specs"] = specsnumber.ToString();
                EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", ("Wayferers"));
            }
            DesiPlayerPrefs.Instance.P1Wearables["Head"] = "1";
            Resources.UnloadUnusedAssets();
        }
        else if (headgear == 2)
        {
            FirebaseAnalytics.LogEvent("CROWN2", "Crown2", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Crown", ("Crown"));
            CrownGlow.SetActive(false);
            if (specsnumber == 0)
            {
                Shikar_LyingDown3.mainTexture = Resources.LoadAsync<Texture>("SpecsTiara/specs1/Shikar_LyingDown3").asset as Texture;
                EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", null);
                DesiPlayerPrefs.Instance.P1Wearables["Specs"] = "0";
            }
            else
            {
                Shikar_LyingDown3.mainTexture = Resources.LoadAsync<Texture>("SpecsTiara/specs" + specsnumber + "/Shikar_LyingDown3").asset as Texture;
                DesiPlayerPrefs.Instance.P1Wearables["Specs"] = specsnumber.ToString();
                EvlelorHSAnimation.Skeleton.SetAttachment("Wayferers", ("Wayferers"));
            }
            DesiPlayerPrefs.Instance.P1Wearables["Head"] = "2";
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Wearing it puts on specs 5 with no headgear, bow tie 3 and the wand, clears scarf and cap
    /// and saves Pack as 2, with BowTie(0) before BowTie(3) keeping the tie from toggling off.
    /// Taking it off clears specs, headgear, tie and wand.
    /// </summary>
    public void HPPack()
    {
        if (DesiPlayerPrefs.Instance.P1Wearables["Pack"] != "2")
        {
            FirebaseAnalytics.LogEvent("HP_PACK", "HP_Pack", null);
            SpecsCrownTiara(0, 5);
            BowTie(0);
            BowTie(3);
            HPWand.SetActive(true);
            DesiPlayerPrefs.Instance.P1Wearables["Neck"] = "3";
            DesiPlayerPrefs.Instance.P1Wearables["Specs"] = "5";
            DesiPlayerPrefs.Instance.P1Wearables["Pack"] = "2";
            EvlelorHSAnimation.Skeleton.SetAttachment("Scarf", null);
            DesiPlayerPrefs.Instance.P1Wearables["Scarf"] = "0";
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Back", null);
            EvlelorHSAnimation.Skeleton.SetAttachment("Winter_Cap_Front", null);
            DesiPlayerPrefs.Instance.P1Wearables["Cap"] = "0";
            Resources.UnloadUnusedAssets();
        }
        else
        {
            SpecsCrownTiara(0, 0);
            BowTie(0);
            HPWand.SetActive(false);
            DesiPlayerPrefs.Instance.P1Wearables["Specs"] = "0";
            DesiPlayerPrefs.Instance.P1Wearables["Pack"] = "0";
        }
    }
}
