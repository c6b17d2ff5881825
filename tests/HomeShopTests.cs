/*
 * Drives the home screen's money, shop, coupons, feeding and inventory through the Host and Scenes
 * helpers. It checks both what the screen shows and what lands in the profiles file, which Saved
 * reads back. Each test starts from the constructor's reset and reaches a signed-in home through
 * Home(). It then calls screen methods inside Host.Do and moves time on with Host.Run or Host.Step
 * before asserting. Tests that need saved state to come back write it, call Host.Reset with the
 * persistent data path and start again, so the second start reads what the first one wrote.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static HomeMapTests;

// The home screen's coins and gems with the rewarded videos, the shop (items, gems, fruit, coupon
// codes), the pet eating and getting hungry, and the inventory with the pet's outfit.
public class HomeShopTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset gives each test its own fresh
    /// start.
    /// </summary>
    public HomeShopTests()
    {
        Host.Reset();
    }

    // A signed-in player's home screen once its intro is over, the pet out.
    internal static HomeScreenFuel Home()
    {
        // LoggedIn skips the sign-in window that a first run opens after the intro. Ten seconds is
        // enough for the intro's objects to be gone.
        PlayerPrefs.SetInt("LoggedIn", 1);
        Scenes.Start();
        Host.Run(10f);
        return DesiPlayerPrefs.Instance.HomeScreenFuel;
    }

    // A value of the active profile as saved in the profiles file ("Items" or "Wearables").
    static string Saved(string item, string list = "Items")
    {
        // Loads the "P1" + list string, splits it on "; " into "key:value" pairs and returns the
        // value of the only pair whose key matches. For "EvlelorCoins:215; Gems:70" and "Gems", it
        // returns "70". Single throws when the key is missing or appears twice.
        return ES2.LoadAll("01021995.aob").Load<string>("P1" + list).Split("; ").Select(p => p.Split(':')).Single(p => p[0] == item)[1];
    }

    static Transform PriceLabel(string product)
    {
        // Price labels are objects tagged PRICES and named after their product. Their parent holds
        // the tile's other parts (CLICKER, purchased, banner, PNAME).
        return GameObject.FindGameObjectsWithTag("PRICES").Single(p => p.name == product).transform;
    }

    [Fact]
    public void Coins_and_gems_change_are_saved_and_shown_and_rewarded_videos_credit_them()
    {
        var home = Home();
        // Starting from 200 coins, 200 + 15 is saved at once as 215. The two counters only show it
        // after the 5 s run.
        Host.Do(() => home.StartCoroutine(home.dosauCOINSGALORESec(15, -1251f)));
        Assert.Equal("215", Saved("EvlelorCoins"));
        Host.Run(5f);
        Assert.Equal(("215", "215"), (home.CoinsText1.text, home.CoinsText2.text));
        Assert.Equal("+15 " + LanguageManager.Instance.LMan.getString("BAKICOINS"), home.DoSauCoinsText.text);
        // The decrement is saved at once: 215 − 100 = 115.
        Host.Do(() => home.StartCoroutine(home.COINSDECREMENT(100)));
        Assert.Equal("115", Saved("EvlelorCoins"));
        Host.Run(2f);
        Assert.Equal(("115", "115"), (home.CoinsText1.text, home.CoinsText2.text));
        // The gem balance starts at 50, so 50 + 20 = 70.
        Host.Do(() => home.StartCoroutine(home.dosauGEMSGALORE(20)));
        Assert.Equal("70", Saved("Gems"));
        Host.Run(2f);
        Assert.Equal(("70", "70"), (home.GemsText1.text, home.GemsText2.text));

        // Unity Ads' video gives 10 coins or 20 gems; when it fails, the other video gives the same.
        Host.Do(home.ShowRewardedAdforTENEvlelorCoins);
        // The coin video adds 10 and the gem video adds 20: 115 + 10 = 125 coins and 70 + 20 = 90
        // gems.
        Host.Do(home.ShowRewardedAdforGems);
        Assert.Equal(("125", "90"), (Saved("EvlelorCoins"), Saved("Gems")));
        // With the result set to Failed, both calls still credit: 125 + 10 = 135 and 90 + 20 =
        // 110. Advertisement.Shown counts four, one for each call, whether it succeeded or failed.
        Advertisement.StandInResult = ShowResult.Failed;
        Host.Do(home.ShowRewardedAdforTENEvlelorCoins);
        Host.Do(home.ShowRewardedAdforGems);
        Assert.Equal(("135", "110"), (Saved("EvlelorCoins"), Saved("Gems")));
        Assert.Equal(4, Advertisement.Shown.Count);
        // Each failed video closes the gems popup once, so its cancel animation is recorded twice.
        Assert.Equal(2, home.GemsBuyMoreAnim.Played.Count(p => p == "LevelSelectPopUpCancel"));
        Host.Run(5f);
        Assert.Equal(("135", "110"), (home.CoinsText1.text, home.GemsText1.text));
    }

    [Fact]
    public void The_shop_sells_items_for_coins_gems_for_coins_and_fruit_for_gems()
    {
        var home = Home();
        var pet = home.HomeScreenEvlelorTouch;
        var prefs = DesiPlayerPrefs.Instance;
        // The shop rebuilt (as a profile switch does) shows and sells on its new tiles.
        Host.Do(() => pet.ShopSetter(true));
        Host.Step();
        Host.Do(pet.Setprices);
        Button tile = PriceLabel("PROD3").parent.Find("CLICKER").GetComponent<Button>();
        // With 200 coins against PROD3's price of 500, the tile opens the not-enough-coins popup
        // and not the confirmation.
        tile.Click();
        Assert.True(home.NotEnoughCoins.activeSelf && !home.ShopConfirm.activeSelf);

        // Writing P1Items in memory is enough; the click reads the balance from there.
        prefs.P1Items["EvlelorCoins"] = "1000";
        tile.Click();
        Assert.True(home.ShopConfirm.activeSelf && !home.NotEnoughCoins.activeSelf);
        // 1000 − 500 = 500 coins are left. The item is saved under its own number ("3"), its tile
        // shows the purchased mark, and the inventory badge counts one new item.
        Host.Do(pet.ProductBuyer);
        Assert.Equal(("500", "3"), (Saved("EvlelorCoins"), Saved("PROD3")));
        Assert.True(PriceLabel("PROD3").parent.Find("purchased").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("1", home.InvNoti.text);
        Assert.Equal(LanguageManager.Instance.LMan.getString("PNAME3"), home.parent.Find("PROD3/PNAME").GetComponent<TextMeshPro>().text);
        // A second click on an owned item opens the already-purchased popup instead of the
        // confirmation.
        tile.Click();
        Assert.True(home.ItemAlreadyPurchasedPopUp.activeSelf && !home.ShopConfirm.activeSelf);

        // Coins for gems, refused beyond the coins held.
        Host.Do(() => pet.GemsBuyer(100));
        Assert.Equal(("400", "150"), (Saved("EvlelorCoins"), Saved("Gems")));
        // 401 is one more than the 400 coins held, so the popup opens and neither balance changes.
        Host.Do(() => pet.GemsBuyer(401));
        Assert.True(home.NotEnoughCoins.activeSelf);
        Assert.Equal(("400", "150"), (Saved("EvlelorCoins"), Saved("Gems")));

        // A pear for 5 gems drops by the pet and feeds it 200 s; a red apple waits for its mini level.
        Host.Do(() => pet.FruitPurchase("PR"));
        Assert.Equal(("145", "145"), (Saved("Gems"), home.GemsQuanityTxtUGUI.text));
        Assert.Equal("F1;PR", pet.FruitsLaidDown.Single().transform.parent.name);
        Assert.Equal((200, 200), (prefs.EvlelorHungerTimer, ES2.LoadAll("01021995.aob").Load<int>("P1EvlelorHungerTimer")));
        Assert.Equal(1, ES2.Load<int>("P1.aob?tag=TotalF"));
        Assert.StartsWith("PR;", ES2.Load<string>("P1.aob?tag=F1"));
        // The red apple is refused while its mini level has no medal: no gems are taken and no
        // fruit is laid down.
        Host.Do(() => pet.FruitPurchase("RA"));
        Assert.True(home.FruitsLocked.activeSelf);
        Assert.Equal("145", Saved("Gems"));
        Assert.Single(pet.FruitsLaidDown);
        // Their mini levels' medals open the red apple (7 gems) and the mango (10).
        prefs.es2data.Add("MINIL1MEDAL", 1);
        prefs.es2data.Add("MINIL3MEDAL", 1);
        Host.Do(() => pet.FruitPurchase("RA"));
        // 145 − 7 − 10 = 128 gems. The new fruits take the next slots, F2 and F3, after the pear
        // in F1.
        Host.Do(() => pet.FruitPurchase("MG"));
        Assert.Equal("128", Saved("Gems"));
        Assert.Equal(new[] { "F2;RA", "F3;MG" }, pet.FruitsLaidDown.Skip(1).Select(f => f.transform.parent.name));
    }

    [Fact]
    public void The_store_opens_from_its_button_the_coins_popup_and_the_premium_prompt_and_premium_hides_its_logo()
    {
        var home = Home();
        // The shop's vertical position shows which section the store was rolled to when it opened.
        Transform shop = home.HomeScreenEvlelorTouch.Container3.transform.parent.parent;
        // Opened from its button, the store scrolls freely; the snapping scroll is off.
        home.StoreButton.Click();
        Assert.True(home.EvlelorStore.activeSelf && home.ScrollRectShop.enabled && !home.ScrollSnap.activeSelf);
        // Each section ends with SeasonsMenu before the next way into the store is tried.
        Host.Do(home.SeasonsMenu);
        // The coin popup's button closes it and opens the store at the coin packs.
        Host.Do(home.CoinBuyMoreClickHS);
        Host.Do(home.BuyCoinsTakeToShop);
        // The coin popup is opened and then cancelled, in that order, before the store opens at
        // the coin packs.
        Assert.Equal(new[] { "LevelSelectPopUp", "LevelSelectPopUpCancel" }, home.CoinBuyMoreAnim.Played);
        Assert.True(home.EvlelorStore.activeSelf);
        // The last argument is the number of decimal places compared, so −14.37 must match to two
        // places.
        Assert.Equal(-14.37f, shop.localPosition.y, 2);
        Host.Do(home.SeasonsMenu);

        // Not enough coins for gems (from the map's side): the popup's button opens the store,
        // rolled to the coin packs.
        Host.Do(() => home.HomeScreenEvlelorTouch.GemsBuyer(500));
        Assert.True(home.NotEnoughCoins.activeSelf);
        Host.Do(home.LerpShopToCoinsContainer);
        Assert.True(home.EvlelorStore.activeSelf);
        // The roll to the coin packs runs over time; after 1.3 s it is checked to one decimal
        // place.
        Host.Run(1.3f);
        Assert.Equal(-14.57f, shop.localPosition.y, 1);
        Host.Do(home.SeasonsMenu);

        // Level 6's premium prompt: its shop button opens the store at the premium pack, behind
        // the fade; a premium player's home shows no premium logo.
        Level(home, 6).Find("lvl").GetComponent<Button>().Click();
        Host.Do(() => home.PreElimPrompt("L6"));
        Assert.True(home.LPremiumConfirm.activeSelf);
        Host.Do(home.LvlPremiumPromptToShop);
        Host.Run(0.5f);
        Assert.Equal(-18.29f, shop.localPosition.y, 2);
        Assert.True(home.EvlelorStore.activeSelf && home.Paths[0].transform.parent.parent.gameObject.activeSelf);
        // A speed of −1 plays the profile-switch fade backwards.
        Assert.Equal(-1f, Fading.Instance.Anim["SwitchProfilesTransiiton"].speed);
        // The message lists any logged errors when the check fails.
        Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));

        // The premium flag is saved to the profiles file, and the restart keeps the data path, so
        // the next home start reads the flag.
        DesiPlayerPrefs.Instance.es2dataProfiles.Add("PREMIUM", 1);
        DesiPlayerPrefs.Instance.SaveES2ProfilesData();
        Host.Reset(Application.persistentDataPath);
        Assert.False(Home().PremiumAnnoyLogo.activeSelf);
    }

    [Fact]
    public void A_coupon_code_changes_prices_once_and_is_marked_used_and_an_unknown_code_is_refused()
    {
        // Two codes are seeded: HALF3 takes 50 % off PROD3 and ALL20 takes 20 % off every product.
        // USEDBY "NULL" marks a code as unused.
        DatabaseReference coupons = FirebaseDatabase.DefaultInstance.GetReference("COUPONS");
        coupons.Child("HALF3").SetValueAsync(new Dictionary<string, object> { { "USEDBY", "NULL" }, { "PRODUCTS", "PROD3" }, { "DISCOUNT", "50" } });
        coupons.Child("ALL20").SetValueAsync(new Dictionary<string, object> { { "USEDBY", "NULL" }, { "PRODUCTS", "ALL" }, { "DISCOUNT", "20" } });
        var home = Home();
        // The profile's email is what the code writes, lower-cased, into a used code's USEDBY.
        DesiPlayerPrefs.Instance.es2dataProfiles.Add("email", "Ann@Mail.example");
        void Enter(string code)
        {
            home.COUPONCODETEXTBOX.text = code;
            Host.Do(home.CheckCouponCode);
            // One frame lets the database reply be handled before prices are read.
            Host.Step();
        }
        string Price(string product) => PriceLabel(product).GetComponent<TextMeshPro>().text;

        Enter("HALF3");
        // Only PROD3 changes, 500 → 250; PROD2 keeps 500 and PROD17 keeps 250.
        Assert.Equal(("250", "500", "250"), (Price("PROD3"), Price("PROD2"), Price("PROD17")));
        Assert.Equal("-50%", home.PERCOFF.text);
        Enter("ALL20");
        // Discounts apply to the base prices, not the already-cut ones: PROD3 is 500 × 0.8 = 400,
        // not 250 × 0.8 = 200. PROD17 is 250 × 0.8 = 200.
        Assert.Equal(("400", "400", "200"), (Price("PROD3"), Price("PROD2"), Price("PROD17")));
        Assert.Equal("-20%", PriceLabel("PROD3").parent.Find("banner").GetChild(0).GetComponent<TextMeshPro>().text);
        // Applying a code marks it used under the lower-cased email.
        Assert.Equal("ann@mail.example", coupons.Child("HALF3/USEDBY").GetValueAsync().Result.Value);
        // HALF3 is now used, so entering it again changes nothing and the success animation stays
        // at two plays.
        Enter("HALF3");
        Assert.Equal("400", Price("PROD3"));
        Assert.Equal(2, home.PERCOFF.transform.parent.GetComponent<Animation>().Played.Count(p => p == "COUPON SUCCESS"));

        // An unknown code only shakes the text box (ENTERCORRECT); prices keep the ALL20 values.
        Enter("NOPE");
        Assert.Equal(new[] { "ENTERCORRECT" }, home.COUPONCODETEXTBOX.GetComponent<Animation>().Played);
        Assert.Equal("400", Price("PROD3"));
    }

    [Fact]
    public void A_fed_fruit_is_bitten_as_the_hunger_timer_runs_down_until_the_pet_is_hungry()
    {
        var home = Home();
        var pet = home.HomeScreenEvlelorTouch;
        var prefs = DesiPlayerPrefs.Instance;
        // One second after the purchase, the pear is sent into the pet's trigger and released
        // there, which starts the eating animation and hides the fruit.
        Host.Do(() => pet.FruitPurchase("PR"));
        Host.Run(1f);
        SpriteRenderer pear = pet.FruitsLaidDown.Single();
        pet.HSFruitsEnter.SendMessage("OnTriggerEnter2D", pear.transform.parent.GetComponent<Collider2D>());
        pear.transform.parent.SendMessage("OnMouseUp");
        Assert.Equal("shikar_lyingdown_eating", pet.EvlelorHSAnimation.state.GetCurrent(0).Animation.Name);
        Assert.False(pear.transform.parent.gameObject.activeSelf);

        // A pear is 200 s of food, bitten every 40 s; the last bite ends it with the timer.
        Host.Run(40f, 0.25f);
        Assert.Same(pet.PearSprites[0], pear.sprite);
        Assert.InRange(prefs.EvlelorHungerTimer, 158, 160);
        // At 160 s the fourth and last bite sprite shows, and the pet is not yet hungry.
        Host.Run(120f, 0.25f);
        Assert.Same(pet.PearSprites[3], pear.sprite);
        Assert.False(home.EvlelorHungry.gameObject.activeSelf);
        // By about 203 s the 200 s of food are used up. The pear is removed, the timer and TotalF
        // reach 0, and the hungry sign replaces the greeting.
        Host.Run(43f, 0.25f);
        Assert.Empty(pet.FruitsLaidDown);
        Assert.Equal((0, 0), (prefs.EvlelorHungerTimer, ES2.Load<int>("P1.aob?tag=TotalF")));
        Assert.True(prefs.hungerzero && home.EvlelorHungry.gameObject.activeSelf && !home.Hello.gameObject.activeSelf);
    }

    [Fact]
    public void The_inventory_lists_owned_items_wears_and_clears_them_and_the_saved_outfit_comes_back()
    {
        Home();
        var prefs = DesiPlayerPrefs.Instance;
        // Each owned product is stored under its own number, as a purchase stores it.
        foreach (string n in new[] { "16", "10", "5", "11", "1", "17" }) prefs.P1Items["PROD" + n] = n;
        prefs.SaveES2ProfilesData();
        // A restart on the same data path makes the inventory list the saved items.
        Host.Reset(Application.persistentDataPath);
        var home = Home();
        var pet = home.HomeScreenEvlelorTouch;
        var skeleton = pet.EvlelorHSAnimation.Skeleton;
        Host.Do(home.InventorySlide);
        Assert.True(home.Inventory.gameObject.activeSelf);
        Assert.Equal("InventorySlideIn", home.Inventory.Played.Last());
        // The inventory orders items by number, not as text: 1, 5, 10, 11, 16, 17 rather than 1,
        // 10, 11, 16, 17, 5.
        Assert.Equal(new[] { "PROD1", "PROD5", "PROD10", "PROD11", "PROD16", "PROD17" }, home.parent.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("PROD")));
        bool Wearing(string product) => home.parent.Find(product + "/wearing").GetComponent<SpriteRenderer>().enabled;
        void Tap(string product) => home.parent.Find(product + "/CLICKER").GetComponent<Button>().Click();

        // A single bow tie breaks up the HP pack, wand and all.
        Tap("PROD16");
        // PROD16 brings the wand along with it.
        Assert.True(Wearing("PROD16") && pet.HPWand.activeSelf);
        Tap("PROD11");
        // A neck item takes off the whole PROD16 set with its wand, so Pack is saved as 0 and Neck
        // as 2.
        Assert.True(Wearing("PROD11") && !Wearing("PROD16") && !pet.HPWand.activeSelf);
        Assert.Equal(("0", "2"), (Saved("Pack", "Wearables"), Saved("Neck", "Wearables")));

        // The crown goes on and the tiara takes its place; a bow tie goes on and comes off again.
        Tap("PROD1");
        Assert.True(Wearing("PROD1"));
        // The crown is saved as head item 1; the tiara (PROD5) replaces it as head item 2.
        Assert.Equal(("Crown", "1"), (skeleton.Attachments["Crown"], Saved("Head", "Wearables")));
        Tap("PROD5");
        Assert.True(Wearing("PROD5") && !Wearing("PROD1"));
        Assert.Equal("2", Saved("Head", "Wearables"));
        Tap("PROD10");
        Assert.True(Wearing("PROD10") && !Wearing("PROD11") && skeleton.Attachments.ContainsKey("Bow_Tie"));
        // Tapping a worn item a second time takes it off and saves its slot as 0.
        Tap("PROD10");
        Assert.False(Wearing("PROD10") || skeleton.Attachments.ContainsKey("Bow_Tie"));
        Assert.Equal("0", Saved("Neck", "Wearables"));

        // The duck is put out, picked up (quacking), dragged and put down again.
        Tap("PROD17");
        // One frame lets the duck appear before it is picked up.
        Host.Step();
        GameObject duck = pet.DuckGo;
        Assert.True(duck.activeSelf);
        Host.Mouse(home.Camera.WorldToScreenPoint(duck.transform.position));
        duck.SendMessage("OnMouseDown");
        // While held, the duck is mirrored and enlarged to 1.4.
        Assert.Equal(new Vector3(-1.4f, 1.4f, 1f), duck.transform.localScale);
        Host.Mouse(home.Camera.WorldToScreenPoint(duck.transform.position + new Vector3(1f, -0.5f, 0f)));
        duck.SendMessage("OnMouseDrag");
        duck.SendMessage("OnMouseUp");
        // Released away from the pet, the duck stays exactly where it was dragged. It returns to
        // normal scale, is drawn behind (sorting order −1) and has played two quack clips.
        Assert.True(duck.transform.position == new Vector3(1f, -0.5f, 0f));
        Assert.Equal(Vector3.one, duck.transform.localScale);
        Assert.Equal(-1, duck.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(new[] { "Duck_1", "Duck_2" }, DesiPlayerPrefs.Instance.UnifiedAudioSource.OneShots.Select(c => c.name).Where(n => n.StartsWith("Duck")));

        // Back on the home screen the pet wears the saved outfit.
        Host.Reset(Application.persistentDataPath);
        home = Home();
        skeleton = home.HomeScreenEvlelorTouch.EvlelorHSAnimation.Skeleton;
        Assert.True(skeleton.Attachments.ContainsKey("Crown") && !skeleton.Attachments.ContainsKey("Bow_Tie"));
        Assert.False(home.HomeScreenEvlelorTouch.HPWand.activeSelf);
        Assert.True(home.parent.Find("PROD5/wearing").GetComponent<SpriteRenderer>().enabled);
        Assert.False(home.parent.Find("PROD1/wearing").GetComponent<SpriteRenderer>().enabled);
    }
}
