/*
 * Runs the home screen from Scenes.Start through its intro, then drives its buttons as a player
 * would. After each action it checks the profile rows, the ES2 save files, the Firebase data,
 * PlayerPrefs, the auth user and the popups shown. Home, Rows, Click, Create and Fill are the
 * shared helpers. Server reads back what the code under test wrote to the database. Each test
 * starts from Host.Reset, so profiles, saves and sign-ins do not carry over between tests.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Firebase.Database;

// The home screen's profiles (create, rename, delete, switch), the sign-ins (email with its code,
// Google, Facebook, Twitter) and the cloud saves of the signed-in user.
public class HomeAccountsTests
{
    public HomeAccountsTests()
    {
        Host.Reset();
    }

    // The home screen once its intro is over; "online" serves the connection check.
    internal static HomeScreenFuel Home(bool online = false)
    {
        // online points Host at the web folder beside the test binaries, which answers the
        // connection check.
        if (online) Host.WebRoot(Path.Combine(AppContext.BaseDirectory, "web"));
        Scenes.Start();
        // Ten seconds let the intro end before the home screen is used.
        Host.Run(10f);
        return DesiPlayerPrefs.Instance.HomeScreenFuel;
    }

    static string[] Rows(HomeScreenFuel home)
    {
        // Inactive rows are skipped, so the result is the visible list in order, each entry read
        // from its profilename text.
        return home.listProfilesScrollRecttCont.Cast<Transform>().Where(r => r.gameObject.activeSelf)
            .Select(r => r.Find("profilename").GetComponent<TextMeshProUGUI>().text).ToArray();
    }

    internal static void Click(HomeScreenFuel home, int row, string part)
    {
        // Some rows keep the Button on the named part itself and others on its first child;
        // whichever is found first is clicked.
        Transform r = home.listProfilesScrollRecttCont.GetChild(row);
        (r.Find(part).GetComponent<Button>() ?? r.Find(part).GetChild(0).GetComponent<Button>()).Click();
    }

    internal static void Create(HomeScreenFuel home, string name)
    {
        home.ENTERTEXT2.text = name;
        Host.Do(home.ButtonCreateProfile2);
        // The extra step lets the list rebuild before Rows reads it.
        Host.Step();
    }

    [Fact]
    public void Profiles_are_created_renamed_deleted_and_switched()
    {
        var home = Home();
        var prefs = DesiPlayerPrefs.Instance;
        Host.Do(home.ShowProfilesWindow);
        Host.Do(home.AddProfiles);
        // An empty name and a taken one are refused; the first name replaces the default profile.
        foreach (string name in new[] { "  ", "Ann", "ann", "Bob", "Cid" }) Create(home, name);
        // Each refusal plays its animation once: the blank name plays ENTERCORRECT, and "ann"
        // plays ENTERCORRECT2 because Ann is already taken regardless of case. Ann, Bob and Cid
        // become P1 to P3.
        Assert.Equal(new[] { "ENTERCORRECT", "ENTERCORRECT2" }, home.ENTERTEXT2.GetComponent<Animation>().Played);
        Assert.Equal(new[] { "1. Ann", "2. Bob", "3. Cid" }, Rows(home));
        Assert.Equal(3, ES2.LoadAll("01021995.aob").Load<int>("NumProfiles"));
        Assert.Equal("Cid", ES2.Load<string>("P3.aob?tag=ProfileName"));

        // Renaming: Done turns on once a new name is typed.
        Click(home, 2, "edit");
        // Done takes no taps until a name is typed. "ANN" is refused as Ann's name, and "Rob" then
        // replaces Bob as P2.
        Assert.False(home.DoneBTN.raycastTarget);
        foreach (string name in new[] { "ANN", "Rob" })
        {
            home.ENTERTEXT3.text = name;
            Assert.True(home.DoneBTN.raycastTarget);
            Host.Do(home.EditDone);
        }
        Host.Step();
        Assert.Equal("ENTERCORRECT2", home.ENTERTEXT3.GetComponent<Animation>().Played.Single());
        Assert.Equal(new[] { "1. Ann", "2. Rob", "3. Cid" }, Rows(home));
        Assert.Equal("Rob", ES2.LoadAll("01021995.aob").Load<string>("P2"));

        // Deleting Rob moves Cid down, with the game data file and the hunger timer of the profile.
        prefs.es2dataProfiles.Add("P3EvlelorHungerTimer", 90);
        // A hunger timer was added under P3 just above, so the delete can be seen moving it to P2
        // along with Cid's name.
        Click(home, 2, "delete");
        Assert.True(home.SUREDELETE.activeSelf);
        Host.Do(home.DeleteProfile);
        Host.Step();
        Assert.Equal(new[] { "1. Ann", "2. Cid" }, Rows(home));
        Assert.Equal("Cid", ES2.Load<string>("P2.aob?tag=ProfileName"));
        Assert.Equal(90, ES2.LoadAll("01021995.aob").Load<int>("P2EvlelorHungerTimer"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "P3.aob")));

        // Switching to Cid makes it P1 with its items, wearables and game data; Ann becomes P2.
        prefs.es2dataProfiles.Add("P2Items", prefs.es2dataProfiles.Load<string>("P2Items").Replace("Coins:200", "Coins:350") + "; PROD14:14");
        prefs.es2dataProfiles.Add("P2Wearables", prefs.es2dataProfiles.Load<string>("P2Wearables").Replace("Scarf:0", "Scarf:1"));
        // Cid's items, wearables and medal are changed so the switch can be traced: 350 coins,
        // PROD14 at 14, Scarf 1 and medal 3 must reach P1, while Ann's 200 coins must land in P2.
        ES2.Save(3, "P2.aob?tag=L1MEDAL");
        Click(home, 2, "profile");
        Assert.True(home.SURESWITCH.activeSelf);
        Host.Do(home.SwitchConfirmed);
        // Three seconds let the home screen be rebuilt. The new HomeScreenFuel shows 350, and no
        // errors were logged along the way.
        Host.Run(3f);
        var saved = ES2.LoadAll("01021995.aob");
        Assert.Equal(new[] { "Cid", "Ann" }, new[] { saved.Load<string>("P1"), saved.Load<string>("P2") });
        Assert.Equal(("350", "14", "1", 3), (prefs.P1Items["EvlelorCoins"], prefs.P1Items["PROD14"], prefs.P1Wearables["Scarf"], prefs.es2data.Load<int>("L1MEDAL")));
        Assert.StartsWith("EvlelorCoins:200", saved.Load<string>("P2Items"));
        Assert.Equal("350", prefs.HomeScreenFuel.CoinsText1.text);
        Assert.NotSame(home, prefs.HomeScreenFuel);
        Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
    }

    static string Server(string path)
    {
        // Reads one database path by blocking on the task; a path with no value gives null.
        return FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().Result.Value?.ToString();
    }

    static void Fill(params (TMP_InputField field, string text)[] fields)
    {
        foreach (var f in fields) f.field.text = f.text;
    }

    [Fact]
    public void An_email_account_is_verified_by_its_code_then_signs_in()
    {
        var home = Home();
        var prefs = DesiPlayerPrefs.Instance;
        Assert.False(home.HomeScreenEvlelorTouch.EvlelorHS.activeSelf);

        // Sign up with email: the name, the email (looked up once typed) and the password are
        // checked in turn; then the code goes to the email.
        Host.Do(home.EmailToOptions);
        Host.Do(() => home.SignUpWithEmailBTN(1));
        Assert.Equal(new[] { "SIGNUP", "SIGNUPWITHEMAIL" }, home.LOGINPARENTANIMATOR.Triggers);
        Assert.True(home.EMAILSIGNUPBOX.activeSelf && !home.EMAILSIGNINBOX.activeSelf);
        // Each of the four tries stops at its first bad field: the blank name fails first,
        // ann@mail fails on the email, 12345 fails on the password, and the last try passes. That
        // is why each field's animation plays exactly once.
        foreach (var (name, email, password) in new[] { ("", "x", ""), ("Ann", "ann@mail", ""), ("Ann", " Ann@Mail.com ", "12345"), ("Ann", " Ann@Mail.com ", "secret1") })
        {
            Fill((home.ENTERNAMECREATE, name), (home.ENTEREMAILCREATE, email), (home.ENTERPASSWORDCREATE, password));
            Host.Do(home.CreateUserAndVerifyEmail);
        }
        Assert.Equal("ENTERCORRECTNAME", home.ENTERNAMECREATE.GetComponent<Animation>().Played.Single());
        Assert.Equal("ENTERCORRECTEMAIL", home.ENTEREMAILCREATE.GetComponent<Animation>().Played.Single());
        Assert.Equal("ENTERCORRECTPASS", home.ENTERPASSWORDCREATE.GetComponent<Animation>().Played.Single());
        Host.Step();
        // The email's dot becomes a comma in the key, since Firebase keys cannot hold dots. The
        // stored email is trimmed and lowercased, and the code is a four-digit number between 1116
        // and 9995.
        string code = Server("VERIFY/ann@mail,com/CODE");
        Assert.Equal("ann@mail.com", Server("VERIFY/ann@mail,com/EMAIL"));
        Assert.InRange(int.Parse(code), 1116, 9995);
        Assert.True(home.VerificationnPopUp.gameObject.activeSelf);
        Assert.Equal("ann@mail.com", home.Mail.text);

        // A wrong code creates nothing; the right one creates the account and signs in.
        home.FOURDIGITCODE.text = "0000";
        // 0000 is refused and no user is made; the right code, sent with a trailing space, is then
        // accepted.
        Host.Do(home.VerifyButton);
        Assert.Equal("ENTERCORRECT", home.FOURDIGITCODE.GetComponent<Animation>().Played.Single());
        Assert.Null(prefs.user);
        home.FOURDIGITCODE.text = code + " ";
        Host.Do(home.VerifyButton);
        Assert.Equal(("ann@mail.com", "Ann"), (prefs.user.Email, prefs.user.DisplayName));
        Assert.Equal("ann", ES2.LoadAll("01021995.aob").Load<string>("P1"));
        Assert.Equal("ann@mail.com", ES2.LoadAll("01021995.aob").Load<string>("email"));
        Assert.Equal(1, PlayerPrefs.GetInt("LoggedIn"));
        // After two seconds the verification popup closes, the email is displayed, the character
        // appears and profile P1 is on the server.
        Host.Run(2f);
        Assert.Equal("ann@mail.com", home.DisplayEmail.text);
        Assert.Equal("VerifyPopUpCancel", home.VerificationnPopUp.Played.Last());
        Assert.True(home.HomeScreenEvlelorTouch.EvlelorHS.activeSelf);
        Assert.Equal("ann", Server("USERS/" + prefs.user.UserId + "/PROFILES/P1"));

        // The same email cannot make a second account.
        Fill((home.ENTEREMAILCREATE, "ann@mail.com"));
        // While still signed in, creating an account with the same email shows ALREADYEXISTS.
        Host.Do(home.CreateUserAndVerifyEmail);
        Assert.True(home.ALREADYEXISTS.activeSelf);

        // Signing in again (from the sign-up page): a missing account and a wrong password show
        // their message.
        prefs.auth.SignOut();
        Host.Do(() => home.CREATEACCSIGNINBUTTONCOMBO(0));
        Host.Do(() => home.SignUpWithEmailBTN(0));
        Assert.True(home.SignInwithtxt.activeSelf && !home.SignUpwithtxt.activeSelf);
        Assert.True(home.EMAILSIGNINBOX.activeSelf && !home.EMAILSIGNUPBOX.activeSelf);
        foreach (var (email, password) in new[] { ("bob@mail.com", "secret1"), ("ann@mail.com", "secret2") })
        {
            Fill((home.ENTEREMAILCREATE2, email), (home.ENTERPASSWORDCREATE2, password));
            Host.Do(home.SignInWithEmail);
            Assert.Equal(email == "bob@mail.com", home.NOACCTEXT.activeSelf);
            Assert.Equal(email == "ann@mail.com", home.WRONGPASSOWRDTXT.activeSelf);
            Assert.Equal("LoggingInFadeOut", home.ImageLoading2.GetComponent<Animation>().Played.Last());
        }
        Assert.Null(prefs.auth.CurrentUser);
        // Upper case in the email still signs Ann in, and the auth's current user becomes
        // prefs.user.
        Fill((home.ENTEREMAILCREATE2, "ANN@mail.com"), (home.ENTERPASSWORDCREATE2, "secret1"));
        Host.Do(home.SignInWithEmail);
        Assert.Equal("ann@mail.com", prefs.auth.CurrentUser.Email);
        Assert.Same(prefs.auth.CurrentUser, prefs.user);
    }

    [Fact]
    public void A_sign_up_or_sign_in_that_cannot_reach_the_server_says_so_and_ends_the_loader()
    {
        var home = Home();
        Host.Do(home.EmailToOptions);
        Host.Do(() => home.SignUpWithEmailBTN(1));
        Fill((home.ENTERNAMECREATE, "Ann"), (home.ENTEREMAILCREATE, "ann@mail.com"), (home.ENTERPASSWORDCREATE, "secret1"));
        // Both forms are filled so that each sign-in in the loop has its input.
        Fill((home.ENTEREMAILCREATE2, "ann@mail.com"), (home.ENTERPASSWORDCREATE2, "secret1"));
        Host.Do(home.CreateUserAndVerifyEmail);
        Host.Step();
        home.FOURDIGITCODE.text = Server("VERIFY/ann@mail,com/CODE");
        // Going offline after the code has been sent means only the sign-ins below meet the
        // failure.
        DesiPlayerPrefs.Instance.auth.StandInOffline = true;
        foreach (Action signIn in new Action[] { home.VerifyButton, home.SignUpWithGoogle, home.SignInWithEmail })
        {
            home.CANNOTCONTACT.SetActive(false);
            // Each attempt shows CANNOTCONTACT within a second and ends the loader, and no user is
            // left set.
            Host.Do(signIn);
            Host.Run(1f);
            Assert.True(home.CANNOTCONTACT.activeSelf);
            Assert.Equal("LoggingInFadeOut", home.ImageLoading2.GetComponent<Animation>().Played.Last());
        }
        Assert.Null(DesiPlayerPrefs.Instance.user);
    }

    [Fact]
    public void Google_Facebook_and_Twitter_sign_in_through_their_accounts()
    {
        var home = Home();
        var prefs = DesiPlayerPrefs.Instance;
        Host.Do(home.SignUpWithGoogle);
        Host.Run(1f);
        Assert.Equal("google.com", prefs.user.ProviderId);
        Assert.Equal("player@example.com", ES2.LoadAll("01021995.aob").Load<string>("email"));
        Host.Run(1f);
        Assert.Equal("player@example.com", home.DisplayEmail.text);
        Assert.True(home.HomeScreenEvlelorTouch.EvlelorHS.activeSelf);

        // Facebook: an account without an email is refused; one with it signs in, with its picture.
        Prime31.FacebookAndroid.StandInEmail = null;
        // A Facebook account with no email shows EMAILREQ and does not set LoggedIn.
        Host.Do(home.SignUpWithFacebook);
        Host.Run(1f);
        Assert.True(home.EMAILREQ.activeSelf);
        Assert.False(PlayerPrefs.HasKey("LoggedIn"));
        Prime31.FacebookAndroid.StandInEmail = "fb@example.com";
        Host.Do(home.SignUpWithFacebook);
        Host.Run(1f);
        Assert.Equal(("facebook.com", "Player"), (prefs.user.ProviderId, prefs.user.DisplayName));
        // The picture URL is built from the Facebook user id at 120 by 120.
        Assert.Equal("http://graph.facebook.com/100000000000001/picture?width=120&height=120", PlayerPrefs.GetString("ProfilePicURL"));
        Assert.Equal("fb@example.com", ES2.LoadAll("01021995.aob").Load<string>("email"));

        // Twitter: after the login, the account's details lead to the sign-in; a screenshot taken
        // earlier is not tweeted.
        home.GetComponent<ScreenshotShare>().Screenshot();
        Host.Run(0.2f);
        Host.Do(home.SignUpWithTwitter);
        Host.Run(2f);
        Assert.Equal("twitter.com", prefs.user.ProviderId);
        Assert.Same(prefs.auth.CurrentUser, prefs.user);
        Assert.Equal(0, PlayerPrefs.GetInt("TWITSHARECAM"));
    }

    [Fact]
    public void Cloud_saves_go_up_and_come_back_online_and_say_so_offline()
    {
        var home = Home(online: true);
        var prefs = DesiPlayerPrefs.Instance;
        Host.Do(home.SignUpWithGoogle);
        Host.Run(2f);
        string save = "USERS/" + prefs.user.UserId;
        // Coins of 321 and medal 3 are uploaded; the popup closes, and the server holds them under
        // PROFILES and DATA/P1.
        prefs.P1Items["EvlelorCoins"] = "321";
        prefs.es2data.Add("L1MEDAL", 3);
        Host.Do(home.UploadButton);
        Host.Step();
        Assert.Equal("LevelSelectPopUpCancel", home.PopUpProfilesWindow.Played.Last());
        Assert.StartsWith("EvlelorCoins:321;", Server(save + "/PROFILES/P1Items"));
        Assert.Equal("3", Server(save + "/DATA/P1/L1MEDAL"));

        // What is lost here comes back from the server, and the home screen shows it.
        prefs.P1Items["EvlelorCoins"] = "0";
        // Both values are lost locally and the loss is saved. The download must bring back 321
        // coins and medal 3 into memory, into both save files and onto the home screen.
        prefs.SaveES2ProfilesData();
        prefs.es2data.loadedData.Remove("L1MEDAL");
        prefs.SaveES2Data();
        Host.Do(home.DownloadButton);
        Host.Run(1f);
        Assert.Equal("321", prefs.P1Items["EvlelorCoins"]);
        Assert.Equal(3, ES2.Load<int>("P1.aob?tag=L1MEDAL"));
        Assert.StartsWith("EvlelorCoins:321;", ES2.LoadAll("01021995.aob").Load<string>("P1Items"));
        Assert.Equal("321", prefs.HomeScreenFuel.CoinsText1.text);

        // Offline, both say so and nothing moves.
        home = prefs.HomeScreenFuel;
        // The current HomeScreenFuel is taken from prefs above, as the download checks read it.
        // With no web root, each button shows CloudSync playing cloud3; the local 5 coins are not
        // overwritten, and the server keeps 321.
        Host.WebRoot(null);
        prefs.P1Items["EvlelorCoins"] = "5";
        foreach (Action button in new Action[] { home.UploadButton, home.DownloadButton })
        {
            home.CloudSync.gameObject.SetActive(false);
            Host.Do(button);
            Host.Step();
            Assert.True(home.CloudSync.gameObject.activeSelf);
            Assert.Equal("cloud3", home.CloudSync.Played.Last());
        }
        Assert.Equal("5", prefs.P1Items["EvlelorCoins"]);
        Assert.StartsWith("EvlelorCoins:321;", Server(save + "/PROFILES/P1Items"));
    }
}
