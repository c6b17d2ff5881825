using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The home screen's gems counters and buy-more panel, the shop's purchase and coupon parts, what the
// pet's outfit, the scenery items and its bitten pear change, and the inventory strip.
public static partial class Scenes
{
    static void ShopAndInventory(HomeScreenFuel home, HomeScreenEvlelorTouch pet)
    {
        // Gems as shown, their popup, and the buy-more panel with its offers (coins for gems).
        home.GemsText1 = new GameObject("Gems1").AddComponent<TextMeshProUGUI>();
        home.GemsText2 = new GameObject("Gems2").AddComponent<TextMeshPro>();
        home.GemsTMP2 = new GameObject("GemsBar", typeof(Animation)).AddComponent<TextMeshPro>();
        home.doSauGEMS = Off(new GameObject("doSauGEMS", typeof(Animation)));
        home.DoSauGemsText = Child<TextMeshPro>(home.doSauGEMS.transform, "Text");
        home.CoinBuyMoreAnim = new GameObject("CoinBuyMore").AddComponent<Animation>();
        home.GemsBuyMoreAnim = new GameObject("GemsBuyMore").AddComponent<Animation>();
        home.ExchGems1 = Child(home.GemsBuyMoreAnim.transform, "ExchGems1");
        home.ExchGems2 = Off(Child(home.GemsBuyMoreAnim.transform, "ExchGems2"));
        home.ScaleChange = Enumerable.Range(0, 4).Select(i => Child<RectTransform>(home.GemsBuyMoreAnim.transform, "Offer" + i)).ToArray();

        // The purchase celebration, and the coupon box with its discount badge.
        pet.PurchaseCeleb = Off(new GameObject("PurchaseCeleb"));
        pet.PurchaseSFX = Resources.Load<AudioClip>("Purchase");
        home.COUPONCODETEXTBOX = new GameObject("CouponCode", typeof(Animation)).AddComponent<TMP_InputField>();
        home.CouponIcon = new GameObject("CouponIcon").AddComponent<SpriteRenderer>();
        home.PERCOFF = Child<TextMeshPro>(new GameObject("CouponSuccess", typeof(Animation)).transform, "PERCOFF");

        // The materials the worn items retexture, the crown's glow, the wand, and the fruits' bitten frames.
        pet.Shikar_LyingDown2 = new Material();
        pet.Shikar_LyingDown3 = new Material();
        pet.Shikar_LyingDown4 = new Material();
        pet.Shikar_LyingDown6 = new Material();
        pet.CrownGlow = Off(Child(pet.EvlelorHS.transform, "CrownGlow"));
        pet.HPWand = Off(Child(pet.EvlelorHS.transform, "HPWand"));
        pet.PearSprites = Sprites("pearbitten", 5); pet.RedAppleSprites = Sprites("redapplebitten", 5);
        pet.GreenAppleSprites = Sprites("greenapplebitten", 5); pet.MangoSprites = Sprites("mangobitten", 5);
        pet.OrangeSprites = Sprites("orangebitten", 5); pet.PersimmonSprites = Sprites("persimmonbitten", 5);
        pet.BlackBerrySprites = Sprites("blackberrybitten", 5);

        // The scenery the other items put up: the duck (dragged about, quacking), flag, filters,
        // lights, pond and river.
        pet.DuckGo = Off(new GameObject("Duck", typeof(SpriteRenderer), typeof(BoxCollider2D)));
        var duck = pet.DuckGo.AddComponent<ObjectsDrag>();
        duck.Camera = home.Camera;
        duck.Duck_1 = Resources.Load<AudioClip>("Duck_1");
        duck.Duck_2 = Resources.Load<AudioClip>("Duck_2");
        pet.FlagRend = Off(new GameObject("Flag")).AddComponent<SpriteRenderer>();
        pet.FlagImages = Sprites("flag", 13);
        pet.FiltersArr = Enumerable.Range(0, 3).Select(i => Off(new GameObject("Filter" + i))).ToArray();
        pet.Jhalar = Off(new GameObject("Lights"));
        pet.PondGO = Off(new GameObject("Pond"));
        pet.RiverGO = Off(new GameObject("River", typeof(AudioSource)));

        // The inventory: a scroll whose content holds twelve fixed slots (the item template, the dotted
        // end, the scroll end, nine decorations), and the badge counting new items.
        home.Inventory = Off(new GameObject("Inventory", typeof(Animation), typeof(AudioSource))).GetComponent<Animation>();
        Transform content = Child<RectTransform>(Child(home.Inventory.transform, "Scroll").transform, "Content");
        home.parent = Child(Child(content, "Viewport").transform, "Items").transform;
        home.Prod1Inventory = Child(home.parent, "Item");
        Child(home.Prod1Inventory.transform, "scroll");
        Child<SpriteRenderer>(home.Prod1Inventory.transform, "image");
        Child<SpriteRenderer>(home.Prod1Inventory.transform, "wearing").enabled = false;
        Child<TextMeshPro>(home.Prod1Inventory.transform, "PNAME");
        Child<Button>(home.Prod1Inventory.transform, "CLICKER");
        foreach (string name in new[] { "DOTTED", "scrollend" }.Concat(Enumerable.Range(1, 9).Select(i => "Deco" + i))) Child(home.parent, name);
        home.InvNoti = Child<TextMeshProUGUI>(Off(new GameObject("InvNotiBadge")).transform, "InvNoti");
    }
}
