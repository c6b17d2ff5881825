/*
 * Builds the game's scenes in code, registers each builder with Host under its scene name, and
 * provides the small helpers (Child, Child<T>, Off, Sprites) that the other Scenes files also use.
 * Every builder creates GameObjects, adds components and assigns their public fields directly.
 * SeasonSelect hands parts of its work to Settings and ShopAndInventory, and MiniLevel starts from
 * Level. Within a builder, a step that reads a field set by an earlier step must stay after it:
 * the sign-in pages, for example, need SignInWindowAnim to exist first. Register must run before
 * any scene is loaded by name, and Start bundles Register, the StartLoader load and a first run.
 */
using System.Linq;
using Spine.Unity;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The scenes the program shows, built in code as the editor would have saved them: each builder makes the
// objects and wires their fields; Host runs their Awake/OnEnable once the builder returns.
public static partial class Scenes
{
    /// <summary>
    /// Maps each scene name to its builder, so Host.LoadScene and SceneManager.LoadScene calls in
    /// the rest of the program can find them; a name with no entry here has no builder.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("StartLoader", StartLoader);
        // This builder makes nothing, so EMPTY holds no objects of its own. Program loads it after
        // setting Fading.Instance.SceneName to "MINIL1".
        Host.RegisterScene("EMPTY", () => { });
        Host.RegisterScene("SeasonSelect", SeasonSelect);
        Host.RegisterScene("FinishScreen", FinishScreen);
        // MINIL1 and L1 share Level's player, camera rig and monsters; MiniLevel adds only the
        // countdown on top of them.
        Host.RegisterScene("MINIL1", MiniLevel);
        Host.RegisterScene("L1", Level);
        // The control layouts are prefabs rather than scenes, but they are registered here with
        // the scenes so their Resources paths already exist by the time a level scene is built.
        ControlPrefabs();
    }

    // The game's first scene: the persistent manager with its sound source and the coin store, the
    // language manager, and Fading with its overlay images and animation.
    public static void StartLoader()
    {
        // DesiPlayerPrefs, LanguageManager and Purchaser share this one object with its
        // AudioSource. Program later reaches the first two through their Instance properties
        // rather than through this object.
        var manager = new GameObject("DesiPlayerPrefs");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<DesiPlayerPrefs>();
        manager.AddComponent<LanguageManager>();
        manager.AddComponent<Purchaser>();
        // Fading's hierarchy is Fading/Anim/{Loading, Home, Adventure}: the three overlay images
        // are children of the Anim object, not of Fading itself.
        var fading = new GameObject("Fading").AddComponent<Fading>();
        fading.Anim = Child(fading.transform, "Anim").AddComponent<Animation>();
        fading.LoadingRenderer = Child(fading.Anim.transform, "Loading").AddComponent<Image>();
        fading.HomeRenderer = Child(fading.Anim.transform, "Home").AddComponent<Image>();
        fading.AdventureRenderer = Child(fading.Anim.transform, "Adventure").AddComponent<Image>();
    }

    /// <summary>
    /// Names matter because other code finds these children by name or path: SeasonSelect looks up
    /// "ring1 (1)/lock2" in a level panel, and Program's Banner finds "banner". Renaming a child
    /// here breaks those lookups.
    /// </summary>
    public static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the object, so callers reach the object through
    /// .gameObject or .transform.
    /// </summary>
    public static T Child<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Returns the same object it was given, so creation and deactivation can be written inline, as
    /// in Off(Child(parent, name)).
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Loads the sprites named prefix0 up to prefix(count-1); for example, Sprites("crown", 3)
    /// loads crown0, crown1 and crown2, in that order.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count)
    {
        return Enumerable.Range(0, count).Select(i => Resources.Load<Sprite>(prefix + i)).ToArray();
    }

    // The home screen: the camera carries HomeScreenFuel, the pet's HomeScreenEvlelorTouch, the pinch zoom
    // and the screenshot sharing; around it the intro, the tutorial, the level map, the shop, the pet,
    // the settings and the popups, all that their scripts use.
    public static void SeasonSelect()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.gameObject.AddComponent<AudioSource>();
        var home = cam.gameObject.AddComponent<HomeScreenFuel>();
        var pet = cam.gameObject.AddComponent<HomeScreenEvlelorTouch>();
        // Added disabled, so PinchZoom does not run until something enables it.
        cam.gameObject.AddComponent<PinchZoom>().enabled = false;
        cam.gameObject.AddComponent<ScreenshotShare>();
        // ShopAndInventory reads home.Camera for the duck's ObjectsDrag, and the fruit builder
        // below captures cam, so this assignment must come before both.
        home.Camera = cam;

        // The intro, the tutorial and what the home screen shows after it.
        home.INTROAnim = new GameObject("INTRO").AddComponent<Animator>();
        home.INTROEvlelorHSAnimation = Child<SkeletonAnimation>(home.INTROAnim.transform, "Evlelor");
        home.AudioSourceIntro = new GameObject("introsounddesign").AddComponent<AudioSource>();
        // SKIP is a child of the intro and starts inactive.
        home.SKIPGO = Off(Child(home.INTROAnim.transform, "SKIP"));
        // The tutorial: its popup (the Next button, on the coins page first), the smudges, the
        // arrow with its pointer, the pet's bubble of tips and the tap that steps through them.
        var tut = new GameObject("TUT").transform;
        home.TutPopUp = Child<Animation>(tut, "TutPopUp");
        Child<Animation>(tut, "smudge");
        Child<Animation>(tut, "smudge2");
        home.TutNext = Child<Animation>(home.TutPopUp.transform, "Next");
        Child(home.TutNext.transform, "BAKICOINSTUT");
        home.ArrowTUT = new GameObject("ArrowTUT").transform;
        Child<Animation>(home.ArrowTUT, "Pointer");
        // The bubble itself starts off. Of its tips, TOUCHBAKI, Bubble and PointerParent keep
        // their own active flag on, while LONGPRESS and DRAGDROP start with it off.
        home.BubbleEvlelor = Off(new GameObject("BubbleEvlelor", typeof(Animation)));
        foreach (string tip in new[] { "TOUCHBAKI", "LONGPRESS", "DRAGDROP", "Bubble", "PointerParent" })
        {
            Child(home.BubbleEvlelor.transform, tip).SetActive(tip != "LONGPRESS" && tip != "DRAGDROP");
        }
        home.Clicker2 = Off(new GameObject("Clicker2"));
        // A click on Clicker2 calls HomeScreenFuel.Clicker2Bubble; the object itself starts
        // inactive.
        home.Clicker2.AddComponent<Button>().onClick.AddListener(home.Clicker2Bubble);
        home.Home = new GameObject("Home");
        home.Home.AddComponent<Animation>();
        home.LoaderFamilyFirstEnable = Off(new GameObject("LoaderFamily"));
        home.HSMain = Off(new GameObject("HSMain"));
        home.Clouds = Off(new GameObject("Clouds"));
        home.ButterflyHS = Off(new GameObject("Butterfly"));
        home.ButterflyHS.AddComponent<Animation>();
        home.ButterflyMovement = home.ButterflyHS.AddComponent<ButterflyMovement>();
        // The flag is set before Host runs the component's Awake and OnEnable, so those methods
        // already see it as true.
        home.ButterflyMovement.delay = true;
        home.JungleAmbience = new GameObject("JungleAmbience").AddComponent<AudioSource>();
        home.HSCanvasRaycaster = new GameObject("HSCanvas").AddComponent<GraphicRaycaster>();
        home.BGZoomOut = new GameObject("BG").AddComponent<Animation>();
        home.LogoAnim = new GameObject("Logo").AddComponent<Animation>();
        home.PremiumAnnoyLogo = new GameObject("PremiumAnnoyLogo");
        home.SignInWindowAnim = Off(new GameObject("SignInWindow")).AddComponent<Animation>();
        home.Hello = Off(new GameObject("Hello")).AddComponent<Animation>();
        home.Yummy = Off(new GameObject("Yummy")).AddComponent<Animation>();
        home.EvlelorHungry = Off(new GameObject("EvlelorHungry")).AddComponent<Animation>();
        home.FruitsPanelAnim = new GameObject("FruitsPanel").AddComponent<Animation>();
        Transform fruitsGems = Child(home.FruitsPanelAnim.transform, "Gems").transform;
        Child<SpriteRenderer>(fruitsGems, "Icon");
        home.GemsText3 = Child<TextMeshProUGUI>(fruitsGems, "Text");
        home.GemBringer = Child(new GameObject("GemBar").transform, "GemBringer").transform;
        // Three residue objects, all of them inactive.
        home.EvlelorResidue = new[] { Off(new GameObject("Residue1")), Off(new GameObject("Residue2")), Off(new GameObject("Residue3")) };

        // Coins and gems as shown, and the coin popup.
        home.CoinsText1 = new GameObject("Coins1").AddComponent<TextMeshProUGUI>();
        home.CoinsText2 = new GameObject("Coins2").AddComponent<TextMeshProUGUI>();
        home.GemsQuanityTxtUGUI = new GameObject("Gems").AddComponent<TextMeshProUGUI>();
        home.dosauCOINS = Off(new GameObject("dosauCOINS"));
        home.dosauCOINS.AddComponent<Animation>();
        home.DoSauCoinsText = Child<TextMeshPro>(home.dosauCOINS.transform, "Text");
        home.doSauCoinsBG = Child<SpriteRenderer>(home.dosauCOINS.transform, "BG");
        home.StoreNoti = Child<TextMeshProUGUI>(new GameObject("StoreNotiBadge").transform, "StoreNoti");

        // The level map: level 1's panel is in the scene, levels 2 to 9 are made from the prefab.
        var scrollSnap = new GameObject("ScrollSnap");
        home.ScrollSnap = scrollSnap;
        // The container is created with a RectTransform, so the cast to RectTransform on the
        // ScrollRect's content below succeeds; a plain Transform would make that cast throw.
        home._container = new GameObject("Content", typeof(RectTransform)).transform;
        home._container.SetParent(scrollSnap.transform);
        scrollSnap.AddComponent<ScrollRect>().content = (RectTransform)home._container;
        scrollSnap.AddComponent<ScrollSnapRect>();
        // Level 1's panel sits under a page named "1" inside the scroll content. LevelPanel
        // returns the Panel child, and the lookups below start from there.
        Transform level1 = LevelPanel(Child(home._container, "1").transform);
        // Nine slots, but only slot 0 is filled here; the other eight start null.
        home.LevelCircleGraphic = new GameObject[9];
        home.LevelCircleGraphic[0] = level1.Find("ButtonGraphic1").gameObject;
        // These paths match what LevelPanel builds. Rings "ring1" and "ring1 (1)" each hold lock2
        // and PROGRESS, while "ring1 (2)" holds lock2 and HIGHSCORE1 to HIGHSCORE3. Changing a
        // name in LevelPanel breaks these lookups.
        Transform rings = level1.Find("GameObject");
        home.L1LOCK1 = rings.Find("ring1/lock2").gameObject;
        home.L1LOCK2 = rings.Find("ring1 (1)/lock2").gameObject;
        home.L1LOCK3 = rings.Find("ring1 (2)/lock2").gameObject;
        home.PROGRESS1 = rings.Find("ring1/PROGRESS").gameObject;
        home.PREOGRESS2 = rings.Find("ring1 (1)/PROGRESS").gameObject;
        home.HIGHSCORE1 = rings.Find("ring1 (2)/HIGHSCORE1").gameObject;
        home.HIGHSCORE2 = rings.Find("ring1 (2)/HIGHSCORE2").gameObject;
        home.HIGHSCORE3 = rings.Find("ring1 (2)/HIGHSCORE3").gameObject;
        home.PEGASUSCELEBL1 = Child(level1, "PegasusCeleb");
        // The prefab has no Resources path. Its builder lays a level panel under the prefab's
        // root, and the Transform that LevelPanel returns is not used.
        home.LevelPrefabDynamic = Host.Prefab(null, go => LevelPanel(go.transform));
        // Counts loaded: 19 chapter sprites, 8 level sprites, 3 crowns and 3 golden circles.
        home.ChapterImages = Sprites("chapter", 19);
        home.lvlImages = Sprites("level", 8);
        home.CrownSprites = Sprites("crown", 3);
        home.GoldenCircles = Sprites("circle", 3);
        // Color0 to Color9, all of them inactive.
        home.ColorObjects = Enumerable.Range(0, 10).Select(i => Off(new GameObject("Color" + i))).ToArray();
        Transform paths = Child(new GameObject("Map").transform, "Paths").transform;
        home.Paths = Enumerable.Range(0, 10).Select(i => Child<SpriteRenderer>(paths, "Path" + i)).ToArray();
        // The names run FruitLock1 to FruitLock6, but the array indices run 0 to 5; the same holds
        // for FruitGems below.
        home.LocksFruitsSidebar = Enumerable.Range(1, 6).Select(i => new GameObject("FruitLock" + i)).ToArray();
        home.WHITELOCK = new Color32(255, 255, 255, 255);
        home.YELLOWLOCK = new Color32(255, 204, 0, 255);
        home.RUBYQUANTIYFRUITSSidebar = Enumerable.Range(1, 6).Select(i => new GameObject("FruitGems" + i)).ToArray();

        // The pet, its mouth, its hunger bar and the fruits that the shop drops.
        pet.EvlelorHS = new GameObject("EvlelorHS");
        // In front of the camera, with a collider for the touches.
        pet.EvlelorHS.transform.position = new Vector3(0f, 0f, 1f);
        // A 3 by 1.5 collider centred on the pet, which sits at z = 1.
        pet.EvlelorHS.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1.5f);
        pet.EvlelorHSAnimation = pet.EvlelorHS.AddComponent<SkeletonAnimation>();
        pet.HSFruitsEnter = Child<HSFruitsEnter>(pet.EvlelorHS.transform, "Mouth");
        // The mouth is a trigger, and every fruit's DragAndDropFruits gets a reference to this
        // same HSFruitsEnter.
        pet.HSFruitsEnter.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        pet.EatingFaceFixMat = new Material();
        pet.EatingFaceGreenTexture = Resources.Load<Texture>("EatingFaceGreen");
        // Five empty slots; no colliders are created for them here.
        pet.grassclickables = new BoxCollider2D[5];
        pet.Hai_1 = Resources.Load<AudioClip>("Hai_1");
        pet.Hai_2 = Resources.Load<AudioClip>("Hai_2");
        pet.Chew_SFX = Resources.Load<AudioClip>("Chew");
        pet.Evlelor_Singular = Resources.Load<AudioClip>("Evlelor_Singular");
        pet.EatingFacePinkTexture = Resources.Load<Texture>("EatingFacePink");
        pet.Touch_1 = Resources.Load<AudioClip>("Touch_1"); pet.Touch_2 = Resources.Load<AudioClip>("Touch_2"); pet.Laugh = Resources.Load<AudioClip>("Laugh");
        pet.Aaa_1 = Resources.Load<AudioClip>("Aaa_1"); pet.Aaa_2 = Resources.Load<AudioClip>("Aaa_2"); pet.GaaGoo = Resources.Load<AudioClip>("GaaGoo");
        pet.BarPopIn = new GameObject("HungerBar").AddComponent<Animation>();
        var fruits = new GameObject("Fruits").transform;
        // Builds one inactive fruit with Sprite and Shadow children, a collider, a disabled
        // FruitDropAnim, and a DragAndDropFruits pointed at the mouth and this camera. It reads
        // pet.HSFruitsEnter when called, so it must only be called after that field is set.
        GameObject fruit(string name)
        {
            GameObject go = Off(Child(fruits, name));
            Child<SpriteRenderer>(go.transform, "Sprite");
            Child(go.transform, "Shadow");
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<FruitDropAnim>().enabled = false;
            var drag = go.AddComponent<DragAndDropFruits>();
            drag.HSFruitsEnter = pet.HSFruitsEnter;
            drag.Camera = cam;
            drag.FruitDefaultColor = Color.white;
            return go;
        }
        // Seven fruits, each built by the function above under the Fruits parent.
        pet.Pear = fruit("Pear"); pet.RedApple = fruit("RedApple"); pet.GreenApple = fruit("GreenApple"); pet.Mango = fruit("Mango");
        pet.Orange = fruit("Orange"); pet.Persimmon = fruit("Persimmon"); pet.BlackBerry = fruit("BlackBerry");

        // The shop, scrolled by its ScrollRect (on once the store opens), and the store button: the
        // coin-priced items are clones of one tile, each with its name, price label (tagged PRICES),
        // purchased mark and discount banner, laid after the fixed content the shop keeps (the tile
        // and two more in the items grid, two in the flags).
        home.ScrollRectShop = new GameObject("ShopScroll").AddComponent<ScrollRect>();
        home.ScrollRectShop.enabled = false;
        // Content is created with a RectTransform for the same reason as the level map's
        // container: the cast requires it.
        home.ScrollRectShop.content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        home.ScrollRectShop.content.SetParent(home.ScrollRectShop.transform);
        var shop = Child(home.ScrollRectShop.content, "Shop").transform;
        pet.Container1 = Child(shop, "Premium");
        pet.ContainerCoins = Child(shop, "Coins");
        pet.ContainerPowerUps = Child(shop, "PowerUps");
        pet.Container2Obj1 = Child(Child(shop, "Items").transform, "Item");
        pet.Container3 = Child(shop, "Fruits");
        pet.Container4 = Child(shop, "Flags");
        // Title and Background in both the items grid and the flags are the fixed content.
        // Together with the tile, they make three children in Items and two in Flags.
        foreach (Transform fixedContent in new[] { pet.Container2Obj1.transform.parent, pet.Container4.transform })
        {
            Child(fixedContent, "Title");
            Child(fixedContent, "Background");
        }
        Transform tile = pet.Container2Obj1.transform;
        Child<Button>(tile, "CLICKER");
        Child<SpriteRenderer>(tile, "image");
        Child<TextMeshPro>(tile, "PNAME1");
        // Program finds price labels by this tag and orders them by the text after the first four
        // characters of their names, so "PROD1" sorts as 1.
        Child<TextMeshPro>(tile, "PROD1").gameObject.tag = "PRICES";
        Child<SpriteRenderer>(tile, "purchased").enabled = false;
        // Program's Banner reads the banner's first child as the discount text, so Text must stay
        // the banner's child at index 0.
        Child<TextMeshPro>(Child(tile, "banner").transform, "Text");
        // 36 product sprites, prod0 to prod35.
        pet.PROD = Sprites("prod", 36);
        pet.YouHaveArr = new TextMeshPro[0];

        // What the remote shop config brings: the custom ad and the update prompt; the review prompt.
        var customAd = Off(new GameObject("CustomAd"));
        customAd.AddComponent<Animation>();
        // The ad image sits at CustomAd/Frame/Image. Program reports whether the image's sprite
        // has been set.
        pet.ADCUSTOM = Child<Image>(Child(customAd.transform, "Frame").transform, "Image");
        // Builds an inactive dialog whose child "GameObject" holds four TextMeshProUGUI children
        // named, in order, after the title, the info, YES and NO.
        Animation dialog(string name, string title, string info)
        {
            var box = Off(new GameObject(name)).AddComponent<Animation>();
            var texts = Child(box.transform, "GameObject").transform;
            foreach (string text in new[] { title, info, "YES", "NO" }) Child<TextMeshProUGUI>(texts, text);
            return box;
        }
        // Program prints UpdateAvailable.gameObject.activeSelf; the dialog starts inactive, so it
        // reads false unless game code turns it on.
        pet.UpdateAvailable = dialog("UpdateAvailable", "UPDATE", "UPDATEINFO");
        pet.Review = dialog("Review", "TITLE", "REVIEWINFO");
        // The gift icon that ShowGifts shows.
        home.GiftSpriteRenderer = Off(new GameObject("Gift")).AddComponent<SpriteRenderer>();
        home.GiftSpriteRenderer.gameObject.AddComponent<SocialShareIcon>();

        // The profiles window (its row template, the create and rename pages), the sign-in panel's
        // pages (sign up or in with: email boxes with their fields), the code's popup, the loader,
        // the signed-in name and email, and the cloud sync badge.
        home.ProfileHS = new GameObject("ProfileHS").AddComponent<TextMeshProUGUI>();
        home.PopUpProfilesWindow = new GameObject("ProfilesWindow").AddComponent<Animation>();
        home.CloseButton = Child(home.PopUpProfilesWindow.transform, "Close");
        home.ProfilesSlideAnim = Child<Animation>(home.PopUpProfilesWindow.transform, "Pages");
        home.listProfilesScrollRecttCont = (RectTransform)new GameObject("Rows", typeof(RectTransform)).transform;
        home.listProfilesScrollRecttCont.SetParent(Child<CanvasGroup>(home.ProfilesSlideAnim.transform, "List").transform);
        // The assignment inside the parentheses sets ProfileListTemplate and hands its transform
        // to row in the same step.
        Transform row = (home.ProfileListTemplate = Child(home.listProfilesScrollRecttCont, "Row")).transform;
        // Each row gets delete and edit parts with a Button child, profile and current Buttons,
        // and a profilename text that also takes clicks.
        foreach (string part in new[] { "delete", "edit" }) Child<Button>(Child(row, part).transform, "Button");
        foreach (string part in new[] { "profile", "current" }) Child<Button>(row, part);
        Child<TextMeshProUGUI>(row, "profilename").gameObject.AddComponent<Button>();
        home.ProCreatedAnim2 = Off(new GameObject("ProfileCreated")).AddComponent<Animation>();
        home.EditSuccessAnim = Off(new GameObject("EditSuccessful")).AddComponent<Animation>();
        home.CreatedProfileName2 = Child<TextMeshProUGUI>(home.ProCreatedAnim2.transform, "Name");
        home.CreatedProfileName3 = Child<TextMeshProUGUI>(home.EditSuccessAnim.transform, "Name");
        home.AlreadyExistsCreate = new GameObject("AlreadyExistsCreate").AddComponent<TextMeshProUGUI>();
        home.AlreadyExistsEdit = new GameObject("AlreadyExistsEdit").AddComponent<TextMeshProUGUI>();
        home.DoneBTN = new GameObject("Done").AddComponent<TextMeshProUGUI>();
        home.CreatedGO = Off(new GameObject("Created")); home.EditDoneGO = Off(new GameObject("EditDone"));
        home.GO = new GameObject("Create"); home.GO1 = Off(new GameObject("Limit"));
        // The login parent is a child of SignInWindowAnim, which is created earlier in this
        // builder; moving this line above that one would fail.
        home.LOGINPARENTANIMATOR = Child<Animator>(home.SignInWindowAnim.transform, "LoginParent");
        Transform login = home.LOGINPARENTANIMATOR.transform;
        home.SignUpwithtxt = Child(login, "SignUpwith"); home.SignInwithtxt = Off(Child(login, "SignInwith"));
        home.EMAILSIGNUPBOX = Off(Child(login, "EmailSignUp")); home.EMAILSIGNINBOX = Off(Child(login, "EmailSignIn"));
        // Makes an input field with an Animation and parents it to box. With no box, SetParent is
        // given null, so the field stays without a parent.
        TMP_InputField field(string name, GameObject box = null)
        {
            var input = new GameObject(name, typeof(Animation)).AddComponent<TMP_InputField>();
            input.transform.SetParent(box?.transform);
            return input;
        }
        home.ENTERTEXT2 = field("ENTERTEXT2"); home.ENTERTEXT3 = field("ENTERTEXT3");
        home.ENTERNAMECREATE = field("ENTERNAMECREATE", home.EMAILSIGNUPBOX); home.ENTEREMAILCREATE = field("ENTEREMAILCREATE", home.EMAILSIGNUPBOX);
        home.ENTERPASSWORDCREATE = field("ENTERPASSWORDCREATE", home.EMAILSIGNUPBOX); home.FOURDIGITCODE = field("FOURDIGITCODE");
        home.ENTEREMAILCREATE2 = field("ENTEREMAILCREATE2", home.EMAILSIGNINBOX); home.ENTERPASSWORDCREATE2 = field("ENTERPASSWORDCREATE2", home.EMAILSIGNINBOX);
        // Both listeners ignore the string they receive: the end of an email edit triggers
        // CheckEmailAvailability, and any change to ENTERTEXT3 triggers ActivateDeactivateButton.
        home.ENTEREMAILCREATE.onEndEdit.AddListener(email => home.CheckEmailAvailability());
        home.ENTERTEXT3.onValueChanged.AddListener(name => home.ActivateDeactivateButton());
        home.VerificationnPopUp = Off(new GameObject("VerifyPopUp")).AddComponent<Animation>();
        home.Mail = Child<TextMeshProUGUI>(home.VerificationnPopUp.transform, "Mail");
        home.VerificationDone = Child<Animation>(home.VerificationnPopUp.transform, "Done");
        home.ImageLoading2 = Off(new GameObject("ImageLoading2", typeof(Animation)));
        home.DisplayName = new GameObject("DisplayName").AddComponent<TextMeshProUGUI>();
        home.DisplayEmail = new GameObject("DisplayEmail").AddComponent<TextMeshProUGUI>();
        home.CloudSync = Off(new GameObject("CloudSync")).AddComponent<Animation>();

        // ShopAndInventory reads home.Camera and pet.EvlelorHS, so it must run after both are
        // assigned above.
        ShopAndInventory(home, pet);

        // The side bar, and the bottom bars with the store button.
        new GameObject("SideBar").AddComponent<PolygonCollider2D>().gameObject.AddComponent<SlideSideBars>();
        // The store button is a child of BottomBars, which carries SlideBottomBars; clicking it
        // calls HomeScreenFuel.StoreClick.
        home.StoreButton = Child<Button>(new GameObject("BottomBars").AddComponent<SlideBottomBars>().transform, "Store");
        home.StoreButton.onClick.AddListener(home.StoreClick);

        // The popups: the home popup's messages and the level map's prompts, each shown by turning it on.
        home.PopUpHSAnim = new GameObject("PopUpHS").AddComponent<Animation>();
        home.PopupContent = Child(home.PopUpHSAnim.transform, "Content").transform;
        // Each message is an inactive child of its popup parent.
        GameObject msg(Transform parent, string name) => Off(Child(parent, name));
        home.NOACCTEXT = msg(home.PopupContent, "NOACCTEXT"); home.EMAILREQ = msg(home.PopupContent, "EMAILREQ");
        home.WRONGPASSOWRDTXT = msg(home.PopupContent, "WRONGPASSOWRD"); home.SUREDELETE = msg(home.PopupContent, "SUREDELETE");
        home.SURESWITCH = msg(home.PopupContent, "SURESWITCH"); home.ALREADY = msg(home.PopupContent, "ALREADY");
        home.PLEASESIGNIN = msg(home.PopupContent, "PLEASESIGNIN"); home.ALREADYEXISTS = msg(home.PopupContent, "ALREADYEXISTS");
        home.CANNOTCONTACT = msg(home.PopupContent, "CANNOTCONTACT"); home.SIGNOUTTXT = msg(home.PopupContent, "SIGNOUT");
        home.MainPopUpAnim = new GameObject("PopUps").AddComponent<Animation>();
        home.PopUps2 = Child(home.MainPopUpAnim.transform, "PopUps2").transform;
        home.LPremiumConfirm = msg(home.PopUps2, "LPremiumConfirm"); home.PopUpConfirmLevel = msg(home.PopUps2, "PopUpConfirmLevel");
        home.FruitsLevelBeginPrompt = msg(home.PopUps2, "FruitsLevelBegin"); home.PrevLevelFirst = msg(home.PopUps2, "PrevLevelFirst");
        home.NotEnoughCoins = msg(home.PopUps2, "NotEnoughCoins"); home.CouponPrompt = msg(home.PopUps2, "CouponPrompt");
        home.FruitsLocked = msg(home.PopUps2, "FruitsLocked"); home.InviteFriendsToUnlock = msg(home.PopUps2, "InviteFriendsToUnlock");
        home.ItemAlreadyPurchasedPopUp = msg(home.PopUps2, "ItemAlreadyPurchased"); home.WatchAdPrompt = msg(home.PopUps2, "WatchAdPrompt");
        home.WishContinue = msg(home.PopUps2, "WishContinue"); home.ShopConfirm = msg(home.PopUps2, "ShopConfirm");
        // The locked-fruits prompt carries the level name as a text child of its own.
        home.LevelNamesFruitsUnlock = Child<TextMeshProUGUI>(home.FruitsLocked.transform, "LevelName");
        home.LvlClick = Resources.Load<AudioClip>("LvlClick");
        home.Wind = Resources.Load<AudioClip>("Wind");
        home.ERRORSFX = Resources.Load<AudioClip>("Error");

        // The level map's zoom, the pages beside the home (settings, Play Games, store) and the
        // screenshot's share popup with its share buttons (two each: Facebook, Twitter, generic, invite).
        home.ParentMapFX = new GameObject("MapFX").AddComponent<Animator>();
        home.PitchShiftedAudios = new GameObject("PitchShiftedAudios").AddComponent<AudioSource>();
        // BG gets a second AudioSource, alongside the Animation it already has as BGZoomOut.
        home.BGZoomOut.gameObject.AddComponent<AudioSource>();
        // Settings sets home.SettingsMenu and builds the settings canvas under it.
        Settings(home);
        home.GPGMenu = Off(new GameObject("GPGMenu"));
        home.CANVASMAINGPG = Child<Animation>(home.GPGMenu.transform, "CanvasMain").gameObject;
        home.CANVASLeader = Child<Animation>(home.GPGMenu.transform, "CanvasLeader").gameObject;
        home.EvlelorStore = Off(new GameObject("EvlelorStore"));
        home.CamClickSound = Resources.Load<AudioClip>("CamClick");
        home.CameraShareBTN = new GameObject("CameraShare").AddComponent<Button>();
        home.ShareScreenshotAnim = Off(new GameObject("ShareScreenshot")).AddComponent<Animation>();
        home.SSSIMAGE = Child<Image>(home.ShareScreenshotAnim.transform, "Screenshot");
        // Share0 to Share7 are plain objects under the share popup; none gets a component here.
        home.Sharables = Enumerable.Range(0, 8).Select(i => Child(home.ShareScreenshotAnim.transform, "Share" + i)).ToArray();
    }

    // A level panel as the level map prefab holds it: the level button and circle, the three rings
    // (main chapter, side chapter, mini quest) with lock, stars and labels, the Pegasus crown and the name.
    static Transform LevelPanel(Transform page)
    {
        // The Panel is created under the page it is given, and the panel, not the page, is what
        // this method returns.
        Transform panel = Child(page, "Panel").transform;
        panel.gameObject.AddComponent<Animator>();
        // The fix script starts disabled, like the shop's scroll.
        panel.gameObject.AddComponent<ScrollSnapImageAnimFix>().enabled = false;
        Child<Button>(panel, "lvl").gameObject.AddComponent<SpriteRenderer>();
        Child<SpriteRenderer>(panel, "ButtonGraphic1");
        Child<SpriteRenderer>(Child(panel, "Pegasus").transform, "Crown");
        Child<TextMeshPro>(Child(panel, "LEVELNAME").transform, "TEXT");
        Transform rings = Child(panel, "GameObject").transform;
        Child<TextMeshPro>(Child(rings, "LEVELNAMEINSET").transform, "TEXT");
        // The two arrays are indexed together: ring r takes buttons[r] and names[r].
        string[] buttons = { "BUTTON1", "BUTTON2", "BUTTON3" };
        string[] names = { "ring1", "ring1 (1)", "ring1 (2)" };
        for (int r = 0; r < 3; r++)
        {
            Transform ring = Child(rings, names[r]).transform;
            Child<Button>(ring, buttons[r]);
            Child<SpriteRenderer>(ring, "lvlgraphic");
            Child<SpriteRenderer>(ring, "lock2");
            // Rings 0 and 1 get CHAP and PROGRESS; ring 2 gets MINIQUEST and HIGHSCORE1 instead.
            Child<TextMeshPro>(ring, r < 2 ? "CHAP" : "MINIQUEST");
            Child<TextMeshPro>(ring, r < 2 ? "PROGRESS" : "HIGHSCORE1");
            // Each ring's star system has starbg plus star1 to star3, and every star has glow and
            // shine children.
            Transform stars = Child(ring, "STARSYSTEM").transform;
            Child<SpriteRenderer>(stars, "starbg");
            for (int i = 1; i <= 3; i++)
            {
                Transform star = Child<SpriteRenderer>(stars, "star" + i).transform;
                Child<SpriteRenderer>(star, "glow");
                Child<SpriteRenderer>(star, "shine");
            }
        }
        // Finds the third ring made by the loop and adds HIGHSCORE2 and HIGHSCORE3 to it, so it
        // holds the three high-score labels that SeasonSelect looks up.
        Transform mini = rings.Find("ring1 (2)");
        Child<TextMeshPro>(mini, "HIGHSCORE2");
        Child<TextMeshPro>(mini, "HIGHSCORE3");
        return panel;
    }

    // A fruit mini level: a level's player and camera, and the mini-game's countdown with its popups.
    public static void MiniLevel()
    {
        // Level runs first, so the player, camera rig, skill tree and monsters already exist when
        // the countdown is added.
        Level();
        var mini = new GameObject("MiniCountDown").AddComponent<MiniCountDown>();
        mini.TotalFruitText = Child<TextMeshProUGUI>(mini.transform, "TotalFruit");
        mini.CountDownTxt = Child<TextMeshProUGUI>(mini.transform, "CountDown");
        mini.EatSpriteRenderer = Child<Image>(mini.transform, "Eat");
        mini.TimesUpSpriteRenderer = Child<Image>(mini.transform, "TimesUp");
        mini.threeTwoOneGo = Child<Animation>(mini.transform, "321Go").gameObject;
        mini.GameObjectAnim = Child<Animation>(mini.transform, "GameObject");
        // The level prompt is an Animation child that starts inactive.
        mini.POPUPLEVELPROMPT = Off(Child<Animation>(mini.transform, "PopUpLevelPrompt").gameObject);
        mini.TimesUP = Resources.Load<AudioClip>("TimesUP");
        mini.GO321 = Resources.Load<AudioClip>("GO321");
    }

    // The finish screen: the result rows that FinishScreen counts up, the medal's star animation with
    // its sounds, the high-score ribbon, and the Home, Replay and share buttons.
    public static void FinishScreen()
    {
        var finish = new GameObject("FinishScreen").AddComponent<FinishScreen>();
        // The screen's own AudioSource is loaded with the tick clip.
        finish.gameObject.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Tick");
        Transform canvas = Child(finish.transform, "Canvas").transform;
        finish.MagicStar = Child<TextMeshProUGUI>(canvas, "MagicStar");
        finish.Gems = Child<TextMeshProUGUI>(canvas, "Gems");
        finish.Fatality = Child<TextMeshProUGUI>(canvas, "Fatality");
        finish.Monster = Child<TextMeshProUGUI>(canvas, "Monster");
        finish.Time = Child<TextMeshProUGUI>(canvas, "Time");
        finish.SkillPoints = Child<TextMeshProUGUI>(canvas, "SkillPoints");
        finish.EvlelorCoins = Child<TextMeshProUGUI>(canvas, "EvlelorCoins");
        finish.ChapterName = Child<TextMeshProUGUI>(canvas, "ChapterName");
        finish.ADVCOMPLETED = Child<TextMeshProUGUI>(canvas, "ADVCOMPLETED");
        finish.StarSystem = Child<Animation>(canvas, "StarSystem");
        finish.Star1 = Child<AudioSource>(finish.StarSystem.transform, "Star1");
        finish.Star2 = Child<AudioSource>(finish.StarSystem.transform, "Star2");
        finish.Star3 = Child<AudioSource>(finish.StarSystem.transform, "Star3");
        // All three star sources share the same Star clip.
        foreach (AudioSource star in new[] { finish.Star1, finish.Star2, finish.Star3 }) star.clip = Resources.Load<AudioClip>("Sounds/Star");
        // The ribbon starts inactive; Program reports its activeSelf after the count-up.
        finish.Ribbon = Off(Child(canvas, "Ribbon")).AddComponent<Animation>();
        // Each button's click calls the matching FinishScreen method: Home, Replay, FacebookShare
        // or TwitterShare.
        Child<Button>(canvas, "Home").onClick.AddListener(finish.Home);
        Child<Button>(canvas, "Replay").onClick.AddListener(finish.Replay);
        Child<Button>(canvas, "Facebook").onClick.AddListener(finish.FacebookShare);
        Child<Button>(canvas, "Twitter").onClick.AddListener(finish.TwitterShare);
    }

    // Starts the game from StartLoader and runs until the start has handed over to the next scene.
    public static void Start(float seconds = 2f)
    {
        // Register, the StartLoader load and a run of the given length, 2 seconds unless stated
        // otherwise, are the same opening steps that Program's Main performs itself.
        Register();
        Host.LoadScene("StartLoader");
        Host.Run(seconds);
    }
}
