/*
 * Tests drive the home screen's pet through Host, which feeds touches, steps frames, advances time
 * and restarts the app. Scenes.Start and HomeShopTests.Home bring the home screen up. Hold plays
 * one whole touch on the pet. ClosedFor shifts the saved clock and restarts on the same persistent
 * data, so state crosses a restart only through what was saved before it. The coupon test writes
 * its code to the database before the start so the check can find it.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The pet on the home screen: its touches, its hunger timer across a restart, a saved pack outfit,
// and the discount banner of the shop.
public class PetTests
{
    public PetTests()
    {
        // xUnit builds a new instance for every test, so each test starts from a reset host.
        Host.Reset();
    }

    // A finger put down on the pet, held there for some seconds and lifted.
    static void Hold(HomeScreenEvlelorTouch pet, float seconds)
    {
        // The camera on the pet's object turns the pet's world position into screen coordinates,
        // so the touch lands on the pet.
        Vector2 at = pet.GetComponent<Camera>().WorldToScreenPoint(pet.EvlelorHS.transform.position);
        Host.Touches(new Touch { position = at, phase = TouchPhase.Began });
        // Began gets a frame of its own before the finger is held; the hold length is what
        // separates a tap (0.1 s in these tests) from a long press (0.6 s).
        Host.Step();
        Host.Touches(new Touch { position = at, phase = TouchPhase.Stationary });
        Host.Run(seconds);
        Host.Touches(new Touch { position = at, phase = TouchPhase.Ended });
        Host.Step();
        // Clearing the touches leaves no finger down in the frames that follow.
        Host.Touches();
    }

    [Fact]
    public void After_the_intro_a_tap_on_the_pet_makes_it_giggle_and_a_long_press_slides_the_hunger_bar_in_and_out()
    {
        PlayerPrefs.SetInt("LoggedIn", 1);
        Scenes.Start();
        var pet = DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch;
        var oneShots = DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots;
        var sounds = new[] { pet.Touch_1, pet.Touch_2, pet.Laugh, pet.Aaa_1, pet.Aaa_2, pet.GaaGoo };
        // Both holds come before the intro has ended, so neither may giggle, slide the bar or play
        // one of the pet's sounds.
        Hold(pet, 0.1f);
        Hold(pet, 0.6f);
        Assert.NotSame(pet.EatingFacePinkTexture, pet.EatingFaceFixMat.mainTexture);
        Assert.Empty(pet.BarPopIn.Played);
        Assert.Empty(oneShots.Intersect(sounds));

        // After the intro a tap giggles: the pink face, a sound, a faster animation for a while.
        Host.Run(10f);
        Hold(pet, 0.1f);
        Assert.Same(pet.EatingFacePinkTexture, pet.EatingFaceFixMat.mainTexture);
        Assert.Contains(oneShots.Last(), sounds);
        // The sped-up animation may use either of two rates, so both are accepted; three seconds
        // later the rate is back to 1.
        Assert.Contains(pet.EvlelorHSAnimation.state.TimeScale, new[] { 1.5f, 1.2f });
        Host.Run(3f);
        Assert.Equal(1f, pet.EvlelorHSAnimation.state.TimeScale);

        // A long press slides the hunger bar in, the next one out; neither giggles.
        int sounded = oneShots.Count;
        // The sound count taken above must not grow through either long press.
        Hold(pet, 0.6f);
        Assert.Equal(new[] { "BarIn" }, pet.BarPopIn.Played);
        Assert.True(pet.HSFruitsEnter.barIn);
        Host.Run(1f);
        Hold(pet, 0.6f);
        Assert.Equal(new[] { "BarIn", "BarOut" }, pet.BarPopIn.Played);
        Assert.False(pet.HSFruitsEnter.barIn);
        Assert.Equal(sounded, oneShots.Count);
    }

    // The app closed for some seconds: the saved clock times move back by as much, then it starts again.
    static void ClosedFor(int seconds)
    {
        var profiles = DesiPlayerPrefs.Instance.es2dataProfiles;
        // Each tag is loaded, lowered and added back. The save must come before the reset, because
        // the reset keeps only what is in the persistent data path.
        foreach (string tag in new[] { "Current", "NextHunger" }) profiles.Add(tag, profiles.Load<int>(tag) - seconds);
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        Host.Reset(Application.persistentDataPath);
        Scenes.Start();
    }

    [Fact]
    public void The_hunger_timer_runs_on_while_the_app_is_closed_and_the_pet_is_hungry_once_it_is_past()
    {
        var pet = HomeShopTests.Home().HomeScreenEvlelorTouch;
        Host.Do(() => { pet.FruitPurchase("PR"); pet.FruitPurchase("PR"); });
        // Two pears give 400 s of hunger time.
        Assert.Equal(400, DesiPlayerPrefs.Instance.EvlelorHungerTimer);

        // 100 s later 300 s are left: the first pear fits them, the second is gone.
        ClosedFor(100);
        // 400 − 100 leaves 300 s; the lower bound of 297 lets up to three seconds pass during the
        // restart.
        Assert.InRange(DesiPlayerPrefs.Instance.EvlelorHungerTimer, 297, 300);
        Assert.Single(DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.FruitsLaidDown);

        // Another 300 s closed runs past the rest of the timer. Ten seconds of play then bring the
        // timer to 0, leave no fruit and show the hungry sign.
        ClosedFor(300);
        Host.Run(10f);
        var prefs = DesiPlayerPrefs.Instance;
        Assert.Equal(0, prefs.EvlelorHungerTimer);
        Assert.Empty(prefs.HomeScreenEvlelorTouch.FruitsLaidDown);
        Assert.True(prefs.HomeScreenFuel.EvlelorHungry.gameObject.activeSelf);
    }

    [Fact]
    public void The_hipster_pack_worn_without_its_single_items_comes_back_after_a_restart()
    {
        HomeShopTests.Home();
        // The pack is marked in the saved items before a restart, so it is read back as owned; the
        // click below then wears it.
        DesiPlayerPrefs.Instance.P1Items["PROD15"] = "15";
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        Host.Reset(Application.persistentDataPath);
        var home = HomeShopTests.Home();
        Host.Do(home.InventorySlide);
        home.parent.Find("PROD15/CLICKER").GetComponent<Button>().Click();

        // The second restart must rebuild the worn pack with no logged errors: the intro is over,
        // the wearing mark is on, and both of the pack's attachments are on the pet's skeleton.
        Host.Reset(Application.persistentDataPath);
        home = HomeShopTests.Home();
        Assert.Empty(Debug.Errors);
        Assert.True(DesiPlayerPrefs.Instance.introEND);
        Assert.True(home.parent.Find("PROD15/wearing").GetComponent<SpriteRenderer>().enabled);
        var skeleton = home.HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton;
        Assert.True(skeleton.Attachments.ContainsKey("Wayferers") && skeleton.Attachments.ContainsKey("Bow_Tie"));
    }

    [Fact]
    public void A_fifteen_percent_discount_reads_minus_fifteen_percent_on_the_banner()
    {
        // The coupon is written to the database before the start; it offers 15 off on PROD3 only.
        FirebaseDatabase.DefaultInstance.GetReference("COUPONS").Child("OFF15")
            .SetValueAsync(new Dictionary<string, object> { { "USEDBY", "NULL" }, { "PRODUCTS", "PROD3" }, { "DISCOUNT", "15" } });
        Scenes.Start();
        var home = DesiPlayerPrefs.Instance.HomeScreenFuel;
        // The check is given an email in the saved profile data.
        DesiPlayerPrefs.Instance.es2dataProfiles.Add("email", "ann@mail.example");
        home.COUPONCODETEXTBOX.text = "OFF15";
        Host.Do(home.CheckCouponCode);
        // One more frame lets the check's result reach the price texts.
        Host.Step();
        Transform price = GameObject.FindGameObjectsWithTag("PRICES").Single(p => p.name == "PROD3").transform;
        // 425 is what 15 % off a price of 500 gives.
        Assert.Equal("425", price.GetComponent<TextMeshPro>().text);
        Assert.Equal("-15%", price.parent.Find("banner").GetChild(0).GetComponent<TextMeshPro>().text);
    }
}
