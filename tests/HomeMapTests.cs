/*
 * Drives the home screen's level map and its pages through their buttons, then checks the popup
 * children shown, the animations and triggers played, the scenes loaded, the coins and the save
 * files. Home writes the given tags into P1.aob before starting, so a level's prompt depends on
 * that saved progress. Level, Tap and Shown find a level's panel, press one of its ring buttons
 * and list the popup messages left on. Each test begins with Host.Reset, and the starting 200
 * coins are what the share and invite sums build on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Invites;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The home screen's level map (prompts, loading a level, zoom), screenshot sharing and invitations,
// and its pages and popups (HomeScreenFuel).
public class HomeMapTests
{
    public HomeMapTests()
    {
        Host.Reset();
    }

    // A signed-in player at the home screen, with the given medals and progress saved.
    static HomeScreenFuel Home(params (string tag, int value)[] saved)
    {
        // The tags go straight into P1.aob before the scene starts, so the game loads them as
        // saved progress.
        foreach (var s in saved) ES2.Save(s.value, "P1.aob?tag=" + s.tag);
        PlayerPrefs.SetInt("LoggedIn", 1);
        Scenes.Start();
        Host.Run(10f);
        return DesiPlayerPrefs.Instance.HomeScreenFuel;
    }

    // The panel of level n on the level map.
    internal static Transform Level(HomeScreenFuel home, int n)
    {
        // Level panels are named by their number under _container, and the panel is the first
        // child.
        return home._container.Find(n.ToString()).GetChild(0);
    }

    // The level's main chapter, side chapter or mini quest button, tapped.
    static void Tap(HomeScreenFuel home, int level, string ring)
    {
        Level(home, level).Find("GameObject/" + ring).GetChild(0).GetComponent<Button>().Click();
    }

    // The children of a popup that are turned on: the message it shows.
    static string[] Shown(Transform popup)
    {
        // Only active children are listed, by name, so each check asserts that exactly one message
        // is on.
        return Enumerable.Range(0, popup.childCount).Select(popup.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    static int Coins()
    {
        return int.Parse(DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
    }

    [Fact]
    public void A_level_button_prompts_by_saved_medals_and_progress_and_premium_levels_stay_locked()
    {
        // Saved progress: level 1's mini quest has medal 2, level 2 is started but unfinished with
        // medal 1, and L2a is finished with medal 3.
        var home = Home(("MINIL1MEDAL", 2), ("L2Finished", 0), ("L2MEDAL", 1), ("L2aFinished", 1), ("L2aMEDAL", 3));
        var prompts = home.PopUps2;
        var steps = new (int level, string ring, string prompt)[]
        {
            (1, "ring1", "PopUpConfirmLevel"),       // the first chapter is always open
            (2, "ring1", "WishContinue"),            // opened by the mini quest of level 1, in progress
            (3, "ring1", "PrevLevelFirst"),          // level 2's mini quest not done yet
            (6, "ring1", "LPremiumConfirm"),         // levels 6 to 9 are premium
            (7, "ring1 (2)", "LPremiumConfirm"),
            (2, "ring1 (1)", "PopUpConfirmLevel"),   // finished: played again
            (2, "ring1 (2)", "WatchAdPrompt"),       // every third prompt of a free player first offers an ad
        };
        foreach (var step in steps)
        {
            Tap(home, step.level, step.ring);
            // Each tap shows only its own prompt and opens the popup with LevelSelectPopUp.
            Assert.Equal(new[] { step.prompt }, Shown(prompts));
            Assert.Equal("LevelSelectPopUp", home.MainPopUpAnim.Played.Last());
        }
        // After the ad, the level begin prompt replaces the ad prompt. The premium levels tapped
        // stay locked, since no PREMIUM tag is saved in either file.
        home.AfterAdLoadPrompt();
        Assert.Equal(new[] { "FruitsLevelBegin" }, Shown(prompts));
        Assert.False(DesiPlayerPrefs.Instance.es2dataProfiles.TagExists("PREMIUM"));
        Assert.False(ES2.LoadAll("01021995.aob").TagExists("PREMIUM"));
        Assert.Contains(home.LvlClick, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots);

        // Rebuilt, the map keeps one listener on each of level 1's buttons: a tap prompts once.
        home.SendMessage("InitSeasonSelect", true);
        // InitSeasonSelect has rebuilt the map. Counting click sounds per tap shows each button
        // still has one listener, not one per build.
        Host.Step();
        foreach (string ring in new[] { "ring1", "ring1 (1)", "ring1 (2)" })
        {
            int clicks = DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots.Count(c => c == home.LvlClick);
            Tap(home, 1, ring);
            Assert.Equal(clicks + 1, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots.Count(c => c == home.LvlClick));
        }
    }

    [Fact]
    public void Resume_fresh_start_and_a_mini_level_load_through_EMPTY_and_fresh_clears_the_progress()
    {
        var loaded = new List<string>();
        int errors = -1;
        var progress = new (string, int)[] { ("MINIL1MEDAL", 2), ("L2Finished", 0), ("L2Fatalities", 4), ("L2STARLength", 2), ("L2STAR1", 1) };
        var runs = new (string ring, Action<HomeScreenFuel> confirm, string level, bool kept)[]
        {
            ("ring1", h => h.ResumeLevelConfirmed(), "L2", true),
            ("ring1", h => h.FreshStartConfirmed(), "L2", false),
            ("ring1 (2)", h => h.BeginMiniLevel(), "MINIL2", true),
        };
        string data = Application.persistentDataPath;
        foreach (var run in runs)
        {
            // Each run starts from a reset host given the same data path, then loads the same
            // progress.
            Host.Reset(data);
            var home = Home(progress);
            // The handler records every scene name and, when EMPTY loads, the error count at that
            // moment.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                loaded.Add(scene.name);
                if (scene.name == "EMPTY") errors = Debug.Errors.Count;
            };
            Tap(home, 2, run.ring);
            Host.Do(() => run.confirm(home));
            Assert.Equal("LoadingEvlelor", Fading.Instance.Anim.Played.Last());
            Host.Run(1f);
            // Every confirm loads EMPTY first and then the level. Resume and the mini level keep
            // L2Finished and the stars, fresh start clears them, and level 1's mini quest medal is
            // always kept.
            Assert.Equal(new[] { "EMPTY", run.level }, loaded);
            Assert.Equal(0, errors);
            Assert.Equal(run.kept, DesiPlayerPrefs.Instance.es2data.TagExists("L2Finished"));
            Assert.Equal(run.kept, ES2.LoadAll("P1.aob").TagExists("L2STAR1"));
            Assert.True(ES2.LoadAll("P1.aob").TagExists("MINIL1MEDAL"));
            loaded.Clear();
        }
    }

    [Fact]
    public void A_map_panel_zooms_in_and_out_and_panel_5_waits_for_five_invites()
    {
        var home = Home();
        var cam = home.Camera;
        var scrollSnap = home.ScrollSnap.GetComponent<ScrollSnapRect>();
        var pinch = cam.GetComponent<PinchZoom>();
        Transform panel = Level(home, 2);
        // The first click zooms in and stops scrolling and pinching. A click right after it is
        // ignored, and after a second the size is about 0.5.
        panel.Find("lvl").GetComponent<Button>().Click();
        Assert.Equal(new[] { "Zoom" }, home.ParentMapFX.Triggers);
        Assert.Equal(new[] { "Zoom" }, panel.GetComponent<Animator>().Triggers);
        Assert.False(scrollSnap.enabled || scrollSnap._scrollRectComponent.enabled || pinch.enabled);
        panel.Find("lvl").GetComponent<Button>().Click();   // too soon: ignored
        Assert.Single(home.ParentMapFX.Triggers);
        Host.Run(1f);
        Assert.InRange(cam.orthographicSize, 0.49f, 0.51f);

        // Zooming out brings scrolling back at once and pinching after 0.6 seconds, and the size
        // returns to about 3.3. The wind sound has played once per zoom, at pitch 2.
        panel.Find("lvl").GetComponent<Button>().Click();
        Assert.Equal(2, panel.GetComponent<Animator>().Triggers.Count);
        Assert.True(scrollSnap.enabled && scrollSnap._scrollRectComponent.enabled);
        Assert.False(pinch.enabled);
        Host.Run(0.6f);
        Assert.True(pinch.enabled);
        Host.Run(2f);
        Assert.InRange(cam.orthographicSize, 3.26f, 3.38f);
        Assert.Equal(new[] { home.Wind, home.Wind }, home.PitchShiftedAudios.OneShots);
        Assert.Equal(2f, home.PitchShiftedAudios.pitch);

        // Panel 5 shows InviteFriendsToUnlock and does not zoom until Invite reaches 5.
        Level(home, 5).Find("lvl").GetComponent<Button>().Click();
        Assert.Equal(new[] { "InviteFriendsToUnlock" }, Shown(home.PopUps2));
        Assert.Empty(Level(home, 5).GetComponent<Animator>().Triggers);
        PlayerPrefs.SetInt("Invite", 5);
        Level(home, 5).Find("lvl").GetComponent<Button>().Click();
        Assert.Equal(new[] { "Zoom" }, Level(home, 5).GetComponent<Animator>().Triggers);
    }

    [Fact]
    public void The_camera_button_shows_the_screenshot_to_share_and_each_share_earns_coins_up_to_its_limit()
    {
        var home = Home();
        // Home and the camera button are off while capturing; a second later the sprite is as wide
        // as the screen and the share popup is open.
        Host.Do(home.CameraClick);
        Assert.False(home.Home.activeSelf || home.CameraShareBTN.enabled);
        Host.Run(1f);
        Assert.Equal(Screen.width, home.SSSIMAGE.sprite.texture.width);
        Assert.True(home.ShareScreenshotAnim.gameObject.activeSelf);
        Assert.Equal("ShareScreenshotPopUp", home.ShareScreenshotAnim.Played.Last());

        // Facebook share, Facebook invite and tweet: 5 coins each, their buttons gone after two;
        // the generic share gives the 2 coins of ScreenshotShare and goes after one.
        // (The tweet's Twitter login signs in too; an account without an email brings no cloud save.)
        Prime31.TwitterAndroid.StandInEmail = null;
        // first is the index of the first of the two Sharables buttons for each share; both must
        // be on before every use and off after the last one.
        var shares = new (Action share, int first, int coins, int uses)[]
        {
            (home.ScreenshotShareFB, 0, 5, 2),
            (home.FBInvite, 6, 5, 2),
            (home.ScreenshotShareTwitter, 2, 5, 2),
            (home.ScreenshotGenericShare, 4, 2, 1),
        };
        foreach (var s in shares)
        {
            int before = Coins();
            for (int i = 0; i < s.uses; i++)
            {
                Assert.True(home.Sharables[s.first].activeSelf && home.Sharables[s.first + 1].activeSelf);
                Host.Do(s.share);
                Host.Run(0.6f);
            }
            // The coin total comes to 200 + 3·2·5 + 1·2 = 232. It is shown after 4 seconds and
            // saved as the first P1Items entry.
            Assert.Equal(before + s.coins * s.uses, Coins());
            Assert.False(home.Sharables[s.first].activeSelf || home.Sharables[s.first + 1].activeSelf);
        }
        Host.Run(4f);
        Assert.Equal("232", home.CoinsText1.text);
        Assert.Equal("232", ES2.LoadAll("01021995.aob").Load<string>("P1Items").Split(';')[0].Split(':')[1]);

        Host.Do(home.ShareScreenShotDialogOff);
        Assert.True(home.Home.activeSelf && home.CameraShareBTN.enabled);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void Invitations_count_the_invites_sent_credit_five_coins_each_and_ask_for_the_rest()
    {
        var home = Home();
        PlayerPrefs.SetInt("Invite", 3);
        // Starting from 3 invites, one more makes 4 and adds 5 coins to 200; the toast asks for 5
        // − 4 = 1 more friend.
        Host.Do(() => home.Invitations(true));
        Assert.Equal(4, PlayerPrefs.GetInt("Invite"));
        Assert.Equal(205, Coins());
        Assert.Equal("LevelSelectPopUpCancelShop2", home.MainPopUpAnim.Played.Last());
        Assert.Contains("new java.lang.String(Please invite 1 more friends.)", AndroidJavaObject.Calls);

        AndroidJavaObject.Calls.Clear();
        // Reaching 5 invites adds 5 more coins, making 210, and shows no toast. Both calls sent an
        // invitation using INVITEMESSAGE2 with HTML email content.
        Host.Do(() => home.Invitations(false));
        Assert.Equal(5, PlayerPrefs.GetInt("Invite"));
        Assert.Equal(210, Coins());
        Assert.Empty(AndroidJavaObject.Calls);
        Assert.Equal(2, FirebaseInvites.Sent.Count);
        Assert.Equal(LanguageManager.Instance.LMan.getString("INVITEMESSAGE2"), FirebaseInvites.Sent[0].MessageText);
        Assert.Contains("<html>", FirebaseInvites.Sent[0].EmailContentHtml);
        Host.Run(4f);
        Assert.Equal("210", home.CoinsText1.text);
    }

    [Fact]
    public void Settings_levels_home_and_about_slide_the_pages_and_the_leaderboards_open()
    {
        var home = Home();
        var cam = home.Camera.transform;
        SettingsMenu menu = null;
        // The menu is added with its fields wired to fresh objects, because its About buttons are
        // among the pages driven below.
        Host.Build(() =>
        {
            menu = home.SettingsMenu.AddComponent<SettingsMenu>();
            menu.HomeScreenFuel = home;
            menu.DOTCONTROL = new GameObject("DOTCONTROL");
            menu.CANVASCONTROLSANIM = menu.CANVASSOUNDSANIM = menu.CANVASFLAGANIM = menu.CANVASGAMEPROGRESSANIM = menu.CANVASCONNECTANIM = new GameObject("Panel").AddComponent<Animation>();
            menu.VersionNumber = new GameObject("Version").AddComponent<TextMeshProUGUI>();
            menu.AOBLogo = new GameObject("Logo").AddComponent<Image>();
            menu.Leaves6 = menu.CanvasCredits = new GameObject("Credits");
        });
        Assert.Equal(0f, cam.position.x);

        // Pages lie 15.6 apart: settings at −15.6, levels at 15.6, home at 0, and about one page
        // further left at −31.2. After 4 seconds each slide is done and all three flags are
        // cleared.
        var pages = new (Action open, float x)[]
        {
            (home.Settings, -15.6f),
            (home.SeasonsMenu, 15.6f),
            (home.BackToHome, 0f),
            (home.Settings, -15.6f),
            (menu.AboutClick, -31.2f),
            (menu.AboutBackClick, -15.6f),
        };
        foreach (var page in pages)
        {
            Host.Do(page.open);
            Host.Run(4f);
            Assert.Equal(page.x, cam.position.x, 2);
            Assert.False(home.settingsBool || home.levelsBool || home.homeBool);
        }
        Assert.True(home.SettingsMenu.activeSelf && home.SettingsMenu.GetComponent<GraphicRaycaster>().enabled);
        Assert.False(home.HomeScreenEvlelorTouch.EvlelorHSAnimation.enabled);

        // The Google Play menu replaces settings, and the leaderboards slide left and then back
        // right.
        home.LoggedInShowGPGMENU();
        Assert.True(home.GPGMenu.activeSelf && !home.SettingsMenu.activeSelf);
        home.showAllLeaderboards();
        Assert.Equal("canvasMainSarkoLeft", home.CANVASMAINGPG.GetComponent<Animation>().Played.Last());
        Assert.Equal("sarkoLeft", home.CANVASLeader.GetComponent<Animation>().Played.Last());
        home.BackToMainGPG();
        Assert.Equal("sarkoRight", home.CANVASLeader.GetComponent<Animation>().Played.Last());
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void Each_popup_method_shows_exactly_its_message()
    {
        var home = Home();
        // Each show method must leave only its own message on in its popup and play an animation
        // starting with LevelSelectPopUp.
        var popups = new (Action show, Transform popup, Animation anim, string message)[]
        {
            (home.NOACCOUNTEXISTS, home.PopupContent, home.PopUpHSAnim, "NOACCTEXT"),
            (home.EMAILREQFUNC, home.PopupContent, home.PopUpHSAnim, "EMAILREQ"),
            (home.WRONGPASSOWRD, home.PopupContent, home.PopUpHSAnim, "WRONGPASSOWRD"),
            (home.CONFIRMSIGNOUT, home.PopupContent, home.PopUpHSAnim, "SIGNOUT"),
            (() => home.DeleteItemClicked("P2"), home.PopupContent, home.PopUpHSAnim, "SUREDELETE"),
            (() => home.SendMessage("ConfirmSwitch", "P2"), home.PopupContent, home.PopUpHSAnim, "SURESWITCH"),
            (() => home.SendMessage("AlreadyCurrent"), home.PopupContent, home.PopUpHSAnim, "ALREADY"),
            (() => home.SendMessage("EMAILACCOUNTALREADYEXISTS"), home.PopupContent, home.PopUpHSAnim, "ALREADYEXISTS"),
            (() => home.CANNOTCONTACTSERVER("RIGHT"), home.PopupContent, home.PopUpHSAnim, "CANNOTCONTACT"),
            (home.ShopConfirmPopUp, home.PopUps2, home.MainPopUpAnim, "ShopConfirm"),
            (() => home.NotEnoughCoinsPopUp("RIGHT"), home.PopUps2, home.MainPopUpAnim, "NotEnoughCoins"),
            (home.CouponPopUp, home.PopUps2, home.MainPopUpAnim, "CouponPrompt"),
            (home.InviteFriendsToUnlockPopUp, home.PopUps2, home.MainPopUpAnim, "InviteFriendsToUnlock"),
            (home.ItemAlreadyPurchased, home.PopUps2, home.MainPopUpAnim, "ItemAlreadyPurchased"),
            (() => home.FruitsUnlockedPopUp(3), home.PopUps2, home.PopUpHSAnim, "FruitsLocked"),
        };
        foreach (var p in popups)
        {
            p.show();
            Assert.Equal(new[] { p.message }, Shown(p.popup));
            Assert.StartsWith("LevelSelectPopUp", p.anim.Played.Last());
        }
        // After the loop, the unlock popup carries level 3's name, PopUps2 sits at (2, −7.83, 0),
        // the error sound has played, and nothing was logged.
        Assert.Equal(LanguageManager.Instance.LMan.getString("L3"), home.LevelNamesFruitsUnlock.text);
        Assert.Equal(new Vector3(2f, -7.83f, 0f), home.PopUps2.localPosition);
        Assert.Contains(home.ERRORSFX, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots);
        Assert.Empty(Debug.Errors);
    }
}
