using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The real-money coin store, on the DesiPlayerPrefs object. Start sets up the store with the four
/// coin packs; BuyNCoins asks the store for a pack. A completed purchase credits its coins through
/// the level's CameraTracksPlayer; a failed one (also an unready store) shows its
/// "cannot contact server" popup.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static IStoreController m_StoreController;

    public static string EvlelorCoins1000 = "evlelorcoins1000";
    public static string EvlelorCoins2500 = "evlelorcoins2500";
    public static string EvlelorCoins12500 = "evlelorcoins12500";
    public static string EvlelorCoins50000 = "evlelorcoins50000";

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(EvlelorCoins1000, ProductType.Consumable);
        builder.AddProduct(EvlelorCoins2500, ProductType.Consumable);
        builder.AddProduct(EvlelorCoins12500, ProductType.Consumable);
        builder.AddProduct(EvlelorCoins50000, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy1000Coins()
    {
        BuyProductID(EvlelorCoins1000);
    }

    public void Buy2500Coins()
    {
        BuyProductID(EvlelorCoins2500);
    }

    public void Buy12500Coins()
    {
        BuyProductID(EvlelorCoins12500);
    }

    public void Buy50000Coins()
    {
        BuyProductID(EvlelorCoins50000);
    }

    void BuyProductID(string productId)
    {
        if (m_StoreController == null)
        {
            SingletonRefrencee.Instance.CameraTracksPlayer.CANNOTCONTACTSERVER();
            return;
        }
        m_StoreController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        m_StoreController = null;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        string coins = id == EvlelorCoins1000 ? "1000" : id == EvlelorCoins2500 ? "2500" : id == EvlelorCoins12500 ? "12500" : "50000";
        SingletonRefrencee.Instance.CameraTracksPlayer.DoSauCoinsGaloreLevelFunc(coins);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        SingletonRefrencee.Instance.CameraTracksPlayer.CANNOTCONTACTSERVER();
    }
}
