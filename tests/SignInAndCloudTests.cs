/*
 * Sign-in and cloud tests bring up the home screen through HomeAccountsTests.Home, optionally
 * online. Each sign-in, upload or download is started with Host.Do and given a few seconds of
 * Host.Run to finish before the checks. Host.Reset with no path starts like a new device. A folder
 * given to Host.ServerData outlives the reset, so a later start can find the accounts, saves and
 * used coupons of an earlier one. NoErrors checks that nothing was logged as an error, which is
 * how the reloaded-screen tests see stray handlers.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using static HomeAccountsTests;

// Sign-in through Twitter and Facebook, signing out, the cloud saves of every profile and the game's
// server keeping its accounts, saves and coupon codes from one start to the next.
public class SignInAndCloudTests
{
    public SignInAndCloudTests()
    {
        Host.Reset();
    }

    static void NoErrors()
    {
        // The joined error lines become the failure message, so a failing run shows what was
        // logged.
        Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
    }

    [Fact]
    public void A_first_Twitter_sign_up_signs_in_with_the_account_s_email_and_closes_the_panel_and_a_reloaded_home_screen_runs_only_its_own_handlers()
    {
        var home = Home();
        Host.Do(home.SignUpWithTwitter);
        // Three seconds let the sign-in finish: the provider is twitter.com, the account's email
        // is shown, and the sign-in window plays its closing animation.
        Host.Run(3f);
        var prefs = DesiPlayerPrefs.Instance;
        Assert.Equal("twitter.com", prefs.user.ProviderId);
        Assert.Equal("player@example.com", home.DisplayEmail.text);
        Assert.Equal("LevelSelectPopUpCancel", home.SignInWindowAnim.Played.Last());
        Assert.True(home.HomeScreenEvlelorTouch.EvlelorHS.activeSelf);

        // After the home screen reloads, a Twitter sign-in runs on the new one only.
        Host.Do(() => home.StartCoroutine(LanguageManager.Instance.ReloadSceneCoro2()));
        Host.Run(3f);
        // The new screen is taken from DesiPlayerPrefs; home still refers to the screen the reload
        // replaced.
        Host.Do(prefs.HomeScreenFuel.SignUpWithTwitter);
        Host.Run(3f);
        Assert.Equal("twitter.com", prefs.user.ProviderId);
        // A handler still bound to the replaced screen would show up here as a logged error.
        NoErrors();
    }

    [Fact]
    public void A_sign_out_keeps_the_last_user_s_save_away_and_Facebook_runs_only_the_current_home_screen_s_handlers()
    {
        var home = Home(online: true);
        var prefs = DesiPlayerPrefs.Instance;
        Host.Do(home.SignUpWithGoogle);
        Host.Run(2f);
        prefs.P1Items["EvlelorCoins"] = "5";
        // Coins are set and saved under the Google account before the sign-out.
        prefs.SaveES2ProfilesData();

        // Facebook without an email signs out; the Google user's save stays on the server.
        FacebookAndroid.StandInEmail = null;
        // A Facebook result with no email signs the user out instead of in.
        Host.Do(home.SignUpWithFacebook);
        Host.Run(1f);
        Assert.Null(prefs.user);
        Host.Do(home.DownloadButton);
        Host.Run(2f);
        // A download with nobody signed in leaves the local coins at 5.
        Assert.Equal("5", prefs.P1Items["EvlelorCoins"]);

        // After the home screen reloads, a Facebook sign-in runs on the new one only.
        Host.Do(() => home.StartCoroutine(LanguageManager.Instance.ReloadSceneCoro2()));
        Host.Run(3f);
        FacebookAndroid.StandInEmail = "fb@example.com";
        Host.Do(prefs.HomeScreenFuel.SignUpWithFacebook);
        Host.Run(2f);
        Assert.Equal("facebook.com", prefs.user.ProviderId);
        NoErrors();
    }

    [Fact]
    public void A_deleted_profile_leaves_the_file_and_comes_back_from_the_cloud_with_its_own_data()
    {
        var home = Home(online: true);
        var prefs = DesiPlayerPrefs.Instance;
        Host.Do(home.SignUpWithGoogle);
        Host.Run(2f);
        Host.Do(home.ShowProfilesWindow);
        Host.Do(home.AddProfiles);
        Create(home, "Ann");
        Create(home, "Bob");
        // Bob's game data goes up with Ann's; deleted here, Bob comes back with it.
        ES2.Save(3, "P2.aob?tag=L1MEDAL");
        // The upload carries each profile's own file, so the medal saved for the second profile
        // goes up with it.
        Host.Do(home.UploadButton);
        Host.Step();
        // Row 2 is the second created profile; deleting it removes its tag from the profiles file.
        Click(home, 2, "delete");
        Host.Do(home.DeleteProfile);
        Assert.False(ES2.LoadAll("01021995.aob").TagExists("P2"));

        Host.Do(home.DownloadButton);
        Host.Run(3f);
        // The download rebuilds the home screen, so the current screen is fetched again before
        // use.
        home = prefs.HomeScreenFuel;
        Host.Do(home.ShowProfilesWindow);
        Click(home, 2, "profile");
        Host.Do(home.SwitchConfirmed);
        Host.Run(3f);
        // The switched-in profile brings back its name and its medal of 3, and the home screen
        // shows the name after sprite 2.
        Assert.Equal(("Bob", 3), (prefs.es2data.Load<string>("ProfileName"), prefs.es2data.Load<int>("L1MEDAL")));
        Assert.Equal("<sprite=2>Bob", prefs.HomeScreenFuel.ProfileHS.text);
        NoErrors();
    }

    [Fact]
    public void With_the_server_s_folder_kept_a_second_start_signs_in_to_the_account_made_in_the_first_and_downloads_its_save()
    {
        // The temporary folder holds the server's data; it is given again after the reset, which
        // is what lets the second start see the account.
        string server = Directory.CreateTempSubdirectory("server").FullName;
        Host.ServerData(server);
        var home = Home();
        home.ENTERNAMECREATE.text = "Ann";
        home.ENTEREMAILCREATE.text = "ann@mail.com";
        home.ENTERPASSWORDCREATE.text = "secret1";
        Host.Do(home.CreateUserAndVerifyEmail);
        Host.Step();
        // The verification code is read back from the database under the email with its dot
        // written as a comma, since database keys cannot contain dots.
        home.FOURDIGITCODE.text = Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference("VERIFY/ann@mail,com/CODE").GetValueAsync().Result.Value.ToString();
        // Coins set before verifying go up with the new account's save.
        DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"] = "321";
        Host.Do(home.VerifyButton);
        Host.Run(2f);

        // A new device, the same server.
        Host.Reset();
        Host.ServerData(server);
        home = Home();
        home.ENTEREMAILCREATE2.text = "ann@mail.com";
        home.ENTERPASSWORDCREATE2.text = "secret1";
        Host.Do(home.SignInWithEmail);
        Host.Run(3f);
        Assert.Equal("ann@mail.com", DesiPlayerPrefs.Instance.user.Email);
        Assert.Equal("321", DesiPlayerPrefs.Instance.P1Items["EvlelorCoins"]);
    }

    [Fact]
    public void A_shipped_coupon_code_lowers_a_price_once_and_not_again_in_the_same_or_a_later_start()
    {
        string server = Directory.CreateTempSubdirectory("server").FullName;
        // The shipped database is copied, so using the code changes only this test's copy.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "server", "database.json"), Path.Combine(server, "database.json"));
        HomeScreenFuel Start()
        {
            Host.ServerData(server);
            PlayerPrefs.SetInt("LoggedIn", 1);
            return Home();
        }
        string Enter(HomeScreenFuel home)
        {
            home.COUPONCODETEXTBOX.text = "SCARF50";
            Host.Do(home.CheckCouponCode);
            Host.Step();
            // Reads the PROD14 price one frame after the check.
            return GameObject.FindGameObjectsWithTag("PRICES").Single(p => p.name == "PROD14").GetComponent<TextMeshPro>().text;
        }
        var home = Start();
        Assert.Equal("250", Enter(home));
        // A second entry in the same start leaves the price at 250 rather than halving it again,
        // and the success animation plays only once.
        Assert.Equal("250", Enter(home));
        Assert.Single(home.PERCOFF.transform.parent.GetComponent<Animation>().Played, "COUPON SUCCESS");
        Host.Reset();
        // After a reset the same server already has the code as used, so the price stays at 500.
        Assert.Equal("500", Enter(Start()));
    }
}
