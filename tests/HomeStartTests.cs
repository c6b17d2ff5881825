/*
 * Checks how the home screen starts and what it does next. Covered here: the first-run intro over
 * the level map, prices and the custom ad from a remote config served by Host.WebRoot, and the
 * sign-in tutorial. Also covered: dropping, dragging and saving fruits, and sharing a screenshot.
 * Saved fruits use a key per slot ("F1", "F2"…) holding "type;x/y,third value", a TotalF count,
 * and a PlayerPrefs mark "slot;type" for a fruit the pet was fed. The tests that restart check
 * that these come back after a Host.Reset that keeps the data path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static HomeMapTests;

// The home screen's start (HomeScreenFuel, HomeScreenEvlelorTouch), feeding the pet a dragged fruit
// (DragAndDropFruits) and sharing a screenshot (ScreenshotShare).
public class HomeStartTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each one starts from a reset host.
    /// </summary>
    public HomeStartTests()
    {
        Host.Reset();
    }

    /// <summary>
    /// Reads the price text of the label tagged PRICES that is named after the product; Single
    /// fails if there is none or more than one.
    /// </summary>
    static string Price(string product)
    {
        return GameObject.FindGameObjectsWithTag("PRICES").Single(p => p.name == product).GetComponent<TextMeshPro>().text;
    }

    [Fact]
    public void First_run_plays_the_intro_over_the_built_level_map_then_asks_to_sign_in()
    {
        // Medals are written straight into the P1 file before the start, so the map is built from
        // them.
        foreach (var medal in new[] { ("L1MEDAL", 3), ("L1aMEDAL", 3), ("MINIL1MEDAL", 2), ("L2MEDAL", 2) })
        {
            ES2.Save(medal.Item2, "P1.aob?tag=" + medal.Item1);
        }
        Scenes.Start();
        var prefs = DesiPlayerPrefs.Instance;
        var home = prefs.HomeScreenFuel;
        GameObject skip = home.SKIPGO;
        Assert.True(skip.activeSelf);
        Assert.Equal("introsounddesign", home.AudioSourceIntro.clip.name);
        // The map container's first nine children are named "1" to "9", in order.
        Assert.Equal(Enumerable.Range(1, 9).Select(i => i.ToString()), Enumerable.Range(0, 9).Select(i => home._container.GetChild(i).name));
        // A new player starts with 200 coins and 50 gems.
        Assert.Equal("200", home.CoinsText1.text);
        Assert.Equal("50", home.GemsQuanityTxtUGUI.text);

        // Level 1: all three rings open, gold crown (3 + 3 + 2). Level 2: main chapter opened by the
        // mini quest of level 1, two stars, side chapter opened, bronze crown. Level 3 stays locked;
        // levels 6 to 9 carry the premium lock.
        Transform level1 = Level(home, 1), level2 = Level(home, 2);
        Assert.False(home.L1LOCK2.activeSelf || home.L1LOCK3.activeSelf);
        Assert.Same(home.CrownSprites[0], level1.Find("Pegasus/Crown").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(home.GoldenCircles[0], home.LevelCircleGraphic[0].GetComponent<SpriteRenderer>().sprite);
        Assert.True(level2.Find("GameObject/ring1/lock2") == null && level2.Find("GameObject/ring1 (1)/lock2") == null);
        // L2MEDAL is 2, so stars 1 and 2 of level 2 are lit and star 3 is not.
        Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => level2.Find("GameObject/ring1/STARSYSTEM/star" + i).GetComponent<SpriteRenderer>().enabled));
        Assert.Same(home.GoldenCircles[2], home.LevelCircleGraphic[1].GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(Level(home, 3).Find("GameObject/ring1/lock2"));
        Assert.Equal((Color)home.YELLOWLOCK, Level(home, 6).Find("GameObject/ring1/lock2").GetComponent<SpriteRenderer>().color);

        // Without the remote config the default prices stay; no custom ad, so an interstitial shows.
        Host.Run(10f);
        // Unity's == reports destroyed objects as null, so the intro, its skip button and the kept
        // reference are all gone after 10 s.
        Assert.True(home.INTROAnim == null && home.SKIPGO == null && skip == null);
        Assert.True(prefs.introEND);
        Assert.True(home.SignInWindowAnim.gameObject.activeSelf);
        Assert.Equal("LevelSelectPopUp", home.SignInWindowAnim.Played.Last());
        Assert.False(home.HomeScreenEvlelorTouch.EvlelorHS.activeSelf);
        // Base prices: 500 for PROD3 and 750 for PROD15.
        Assert.Equal("500", Price("PROD3"));
        Assert.Equal("750", Price("PROD15"));
        Assert.False(home.HomeScreenEvlelorTouch.UpdateAvailable.gameObject.activeSelf);
        // Without a custom ad, one interstitial shows, using the configured unit id.
        Assert.Equal(new[] { prefs.InterstitialAdUnitId }, InterstitialAd.Shown);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void The_remote_config_sets_prices_with_discounts_the_custom_ad_and_the_update_prompt()
    {
        // The config comes from the "web" directory next to the test assembly.
        Host.WebRoot(Path.Combine(AppContext.BaseDirectory, "web"));
        Scenes.Start();
        var prefs = DesiPlayerPrefs.Instance;
        var touch = prefs.HomeScreenEvlelorTouch;
        // Prices holds the price after discount and PricesOriginal keeps the base: 500 at 50 %
        // gives 250, with a "-50%" banner.
        Assert.Equal("250", prefs.Prices["PROD3"]);
        Assert.Equal("500", prefs.PricesOriginal["PROD3"]);
        Assert.Equal("250", Price("PROD3"));
        Assert.Equal("-50%", GameObject.Find("PROD3").transform.parent.Find("banner").GetChild(0).GetComponent<TextMeshPro>().text);
        // A width of 4 shows that the downloaded image became the custom ad's sprite.
        Assert.Equal(4, touch.ADCUSTOM.sprite.texture.width);
        // The ad flag and its click link are kept in PlayerPrefs.
        Assert.Equal("TRUE", PlayerPrefs.GetString("ADSHOW"));
        Assert.Equal("https://shop-config.example/offer", PlayerPrefs.GetString("ADCLICKURL"));
        Assert.True(touch.UpdateAvailable.gameObject.activeSelf);
        Assert.Equal(LanguageManager.Instance.LMan.getString("UPDATE"), touch.UpdateAvailable.transform.Find("GameObject/UPDATE").GetComponent<TextMeshProUGUI>().text);

        // The custom ad takes the interstitial's place once the intro is over.
        Host.Run(10f);
        var customAd = touch.ADCUSTOM.transform.parent.parent;
        Assert.True(customAd.gameObject.activeSelf);
        Assert.Equal("CUSTOMADANIMATION", customAd.GetComponent<Animation>().Played.Last());
        Assert.Empty(InterstitialAd.Shown);

        // The review prompt and the gift icon show; Yes opens the store page once and closes the prompt.
        Host.Do(() => { touch.ShowReviewDialog(); prefs.HomeScreenFuel.ShowGifts(3); touch.YesReview(); });
        Assert.Equal(LanguageManager.Instance.LMan.getString("REVIEW"), touch.Review.transform.Find("GameObject/TITLE").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(3, prefs.HomeScreenFuel.GiftSpriteRenderer.GetComponent<SocialShareIcon>().quantitymultiplier);
        // Yes sets ReviewApp to 1, and the prompt has played exactly one animation.
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("ReviewApp"), touch.Review.Played.Count });
    }

    [Fact]
    public void After_the_first_sign_in_the_tutorial_gives_coins_and_gems_points_to_a_pear_then_steps_through_its_tips()
    {
        Scenes.Start();
        Host.Run(10f);
        var prefs = DesiPlayerPrefs.Instance;
        var home = prefs.HomeScreenFuel;
        var pet = home.HomeScreenEvlelorTouch;
        // Signing in, then 3 s, brings up the tutorial popup.
        Host.Do(home.SignUpWithGoogle);
        Host.Run(3f);
        Assert.Equal("LevelSelectPopUp", home.TutPopUp.Played.Last());

        // Next on the coins page plays its click, whose keyframes turn the page (turned here, as the
        // animation stand-in only records); Next again gives 200 coins and 50 gems, then the arrow.
        Host.Do(home.TUTNext);
        Assert.Equal("TUTNEXTCLICK", home.TutNext.Played.Single());
        home.TutNext.transform.Find("BAKICOINSTUT").gameObject.SetActive(false);
        // The second Next adds 200 coins and 50 gems: 200 → 400 and 50 → 100.
        Host.Do(home.TUTNext);
        Host.Run(8f);
        Assert.Equal(("400", "100", "100"), (prefs.P1Items["EvlelorCoins"], prefs.P1Items["Gems"], home.GemsText3.text));
        Assert.True(home.ArrowTUT.gameObject.activeSelf);
        Assert.Equal("SmudgeStartTUT", home.TutPopUp.transform.parent.Find("smudge").GetComponent<Animation>().Played.Last());

        // The first pear bought: the popup goes, the side bar takes touches and the arrow swipes.
        Host.Do(() => pet.FruitPurchase("PR"));
        Assert.False(home.TutPopUp.gameObject.activeSelf);
        Assert.True(home.SlideSideBars.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal("PointerSwipe", home.ArrowTUT.GetChild(0).GetComponent<Animation>().Played.Last());
        Assert.Equal("F1;PR", pet.FruitsLaidDown.Single().transform.parent.name);

        // The gem bar slides in and out, then points at the hunger timer, ending the tutorial mode.
        for (int i = 0; i < 2; i++)
        {
            Host.Do(() => home.StartCoroutine(home.GemSlide()));
            Host.Run(1f);
        }
        Assert.Equal(new[] { "BarIn" }, pet.BarPopIn.Played);
        Assert.False(home.TUTMODE);
        Assert.Equal("HUNGERTIMER", home.TutPopUp.transform.parent.Find("smudge2").GetComponent<Animation>().Played.Last());

        // At the end the pet's bubble shows its tips, one a tap, until it goes.
        Host.Do(home.EndTut);
        Assert.True(home.BubbleEvlelor.activeSelf && home.Clicker2.activeSelf);
        // Four taps step through the bubble's tips until the clicker and bubble are gone.
        for (int i = 0; i < 4; i++) home.Clicker2.GetComponent<UnityEngine.UI.Button>().Click();
        Assert.False(home.Clicker2.activeSelf || home.BubbleEvlelor.transform.Find("Bubble").gameObject.activeSelf);
        Assert.Equal("BubbleEvlelorRev", home.BubbleEvlelor.GetComponent<Animation>().Played.Last());
        Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
    }

    // A signed-in player comes back to the home screen, where the pet is.
    static HomeScreenEvlelorTouch HomeWithPet()
    {
        // LoggedIn skips the sign-in window, so after the 10 s intro the pet is out.
        PlayerPrefs.SetInt("LoggedIn", 1);
        Scenes.Start();
        Host.Run(10f);
        return DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch;
    }

    /// <summary>
    /// Drops a pear into the given slot at (1.5, −0.3) and waits 0.6 s for it to land. It returns
    /// the fruit object, the parent of the sprite kept in FruitsLaidDown, named "slot;PR".
    /// </summary>
    static GameObject Pear(HomeScreenEvlelorTouch touch, string slot)
    {
        touch.DropFruit("PR", slot, 1.5f, -0.3f, 0f, true);
        Host.Run(0.6f);
        return touch.FruitsLaidDown.Last().transform.parent.gameObject;
    }

    [Fact]
    public void A_fruit_dropped_on_the_pet_is_eaten_and_one_dropped_elsewhere_keeps_its_place()
    {
        var touch = HomeWithPet();
        var prefs = DesiPlayerPrefs.Instance;
        var cam = prefs.HomeScreenFuel.Camera;
        Assert.True(touch.EvlelorHS.activeSelf);
        // The pet starts with no food, so the hungry sign shows.
        Assert.True(prefs.HomeScreenFuel.EvlelorHungry.gameObject.activeSelf);

        GameObject fed = Pear(touch, "F1");
        Assert.Equal("F1;PR", fed.name);
        Host.Mouse(cam.WorldToScreenPoint(fed.transform.position));
        // Picking a fruit up enlarges it to 1.5.
        fed.SendMessage("OnMouseDown");
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), fed.transform.localScale);
        // Entering the pet's trigger sets inside and starts the eating animation before the fruit
        // is released.
        touch.HSFruitsEnter.SendMessage("OnTriggerEnter2D", fed.GetComponent<Collider2D>());
        Assert.True(touch.HSFruitsEnter.inside);
        Assert.Equal("shikar_lyingdown_eating", touch.EvlelorHSAnimation.state.GetCurrent(0).Animation.Name);
        // Released over the pet, the fruit is hidden, marked fed under "F1;PR", and the animation
        // is set to 3 s in with a chewing sound.
        fed.SendMessage("OnMouseUp");
        Assert.False(fed.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("F1;PR"));
        Assert.Equal(3f, touch.EvlelorHSAnimation.state.GetCurrent(0).time);
        Assert.Contains(touch.Chew_SFX, prefs.UnifiedAudioSource.OneShots);
        Assert.True(touch.RestrictTrigger);
        // RestrictTrigger and inside clear within 0.3 s. The animation then runs at 1.1 speed, the
        // pet makes its sound, and Yummy replaces the hungry sign.
        Host.Run(0.3f);
        Assert.False(touch.RestrictTrigger || touch.HSFruitsEnter.inside);
        Assert.Equal(1.1f, touch.EvlelorHSAnimation.state.TimeScale);
        Assert.Contains(touch.Evlelor_Singular, prefs.UnifiedAudioSource.OneShots);
        Assert.True(prefs.HomeScreenFuel.Yummy.gameObject.activeSelf && !prefs.HomeScreenFuel.EvlelorHungry.gameObject.activeSelf);

        // The second pear is dragged to (1, −0.5) away from the pet.
        GameObject kept = Pear(touch, "F2");
        Host.Mouse(cam.WorldToScreenPoint(kept.transform.position));
        kept.SendMessage("OnMouseDown");
        Host.Mouse(cam.WorldToScreenPoint(new Vector3(1f, -0.5f, 0f)));
        kept.SendMessage("OnMouseDrag");
        kept.SendMessage("OnMouseUp");
        Assert.True(kept.activeSelf);
        Assert.Equal(Vector3.one, kept.transform.localScale);
        Assert.Equal(Color.white, touch.FruitsLaidDown.Last().color);
        // Its new place is saved both in memory and in the P1 file. It gets no fed mark, because
        // it was not eaten.
        Assert.Equal("PR;1/-0.5,1", prefs.es2data.Load<string>("F2"));
        Assert.Equal("PR;1/-0.5,1", ES2.Load<string>("P1.aob?tag=F2"));
        Assert.False(PlayerPrefs.HasKey("F2;PR"));
    }

    [Fact]
    public void Under_a_comma_decimal_locale_a_bought_fruit_and_a_moved_one_come_back_in_their_places()
    {
        // The current culture is restored in finally, so later tests are not affected.
        var culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, which is also the separator in the saved fruit
        // string.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var touch = HomeWithPet();
            var prefs = DesiPlayerPrefs.Instance;
            // Two pears fill F1 and F2; the second is moved.
            Host.Do(() => touch.FruitPurchase("PR"));
            Host.Do(() => touch.FruitPurchase("PR"));
            Host.Run(0.6f);
            GameObject moved = touch.FruitsLaidDown[1].transform.parent.gameObject;
            Host.Mouse(prefs.HomeScreenFuel.Camera.WorldToScreenPoint(moved.transform.position));
            moved.SendMessage("OnMouseDown");
            Host.Mouse(prefs.HomeScreenFuel.Camera.WorldToScreenPoint(new Vector3(1f, -0.5f, 0f)));
            moved.SendMessage("OnMouseDrag");
            moved.SendMessage("OnMouseUp");
            // The saved x/y still uses a dot ("-0.5"), so the comma stays a separator.
            Assert.StartsWith("PR;1/-0.5,", ES2.Load<string>("P1.aob?tag=F2"));
            Vector3 bought = touch.FruitsLaidDown[0].transform.parent.localPosition;
            prefs.es2dataProfiles.Add("NextHunger", int.MaxValue);
            prefs.SaveES2ProfilesData();

            // Restarting on the same data path has to rebuild both fruits where they were.
            Host.Reset(Application.persistentDataPath);
            touch = HomeWithPet();
            Vector3[] back = touch.FruitsLaidDown.Select(f => f.transform.parent.localPosition).ToArray();
            Assert.True(back.Length == 2 && back[0] == bought && back[1] == new Vector3(1f, -0.5f, 0f));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void Saved_fruits_beyond_the_hunger_timer_are_dropped_at_the_start_with_their_fed_mark()
    {
        Scenes.Start();
        var prefs = DesiPlayerPrefs.Instance;
        // Two fed pears are saved with a hunger timer of 300.
        prefs.es2data.Add("TotalF", 2);
        prefs.es2data.Add("F1", "PR;1.5/-0.3,0");
        prefs.es2data.Add("F2", "PR;2/0.5,90");
        prefs.SaveES2Data();
        prefs.es2dataProfiles.Add("P1EvlelorHungerTimer", 300);
        prefs.SaveES2ProfilesData();
        // Both pears are marked fed.
        PlayerPrefs.SetInt("F1;PR", 1);
        PlayerPrefs.SetInt("F2;PR", 1);

        // A pear is 200 of hunger: the first fits in 300 and comes back hidden (it was fed), the
        // second does not and goes, with its fed mark.
        Host.Reset(Application.persistentDataPath);
        Scenes.Start();
        prefs = DesiPlayerPrefs.Instance;
        var touch = prefs.HomeScreenEvlelorTouch;
        // F1 needs 200 ≤ 300 and stays, hidden because it was fed. F2 would bring the need to 400
        // > 300, so its key and fed mark are deleted and TotalF drops to 1.
        Assert.Single(touch.FruitsLaidDown);
        Assert.False(touch.FruitsLaidDown[0].transform.parent.gameObject.activeSelf);
        Assert.Equal(1, prefs.es2data.Load<int>("TotalF"));
        Assert.False(prefs.es2data.TagExists("F2"));
        Assert.True(PlayerPrefs.HasKey("F1;PR"));
        Assert.False(PlayerPrefs.HasKey("F2;PR"));
        // A pear's bite interval is 40.
        Assert.Equal(40f, prefs.eatduration);
    }

    [Fact]
    public void A_shared_screenshot_is_saved_sent_as_an_intent_and_earns_two_coins()
    {
        Scenes.Start();
        var prefs = DesiPlayerPrefs.Instance;
        var share = prefs.HomeScreenFuel.GetComponent<ScreenshotShare>();
        // 0.2 s is enough for screenshot.png to be written; LoadImage succeeding shows it is a
        // valid image.
        share.Screenshot();
        Host.Run(0.2f);
        string file = Path.Combine(Application.persistentDataPath, "screenshot.png");
        Assert.True(new Texture2D(2, 2).LoadImage(File.ReadAllBytes(file)));

        share.ShareScreenshot();
        Host.Step();
        Assert.Contains("android.content.Intent.setAction(android.content.Intent.ACTION_SEND)", AndroidJavaObject.Calls);
        Assert.Contains("android.net.Uri.parse(file://" + file + ")", AndroidJavaObject.Calls);
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", AndroidJavaObject.Calls.Last());
        // Coins stay at 200 right after sharing; 0.6 s later 200 + 2 = 202 is in memory and saved
        // as the first entry of P1Items.
        Assert.Equal("200", prefs.P1Items["EvlelorCoins"]);
        Host.Run(0.6f);
        Assert.Equal("202", prefs.P1Items["EvlelorCoins"]);
        Assert.Equal("202", ES2.LoadAll("01021995.aob").Load<string>("P1Items").Split(';')[0].Split(':')[1]);
        // The coin counter shows the new balance within 4 s.
        Host.Run(4f);
        Assert.Equal("202", prefs.HomeScreenFuel.CoinsText1.text);
    }
}
