/*
 * Sets up Unity IAP with three coin packs, one non-consumable and one subscription, and acts as
 * the store listener that receives the results. Awake keeps a single persistent copy, Start begins
 * asynchronous initialization, and OnInitialized stores the controller that BuyProductID needs;
 * until then every buy request is only logged. The Buy methods start purchases, and the store
 * later calls ProcessPurchase, which adds coins to GAME.instance.user for the coin packs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class InAppManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Store product IDs; each must match a product set up in the app stores, and ProcessPurchase
    /// compares against these same strings to pick the coin amount.
    /// </summary>
    public static string kProductIDConsumable_15000_Coins = "iap_15000_coins";
    public static string kProductIDConsumable_45000_Coins = "iap_45000_coins";
    public static string kProductIDConsumable_95000_Coins = "iap_95000_coins";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    public static InAppManager instance = null;

    private IStoreController m_StoreController;

    private void Awake()
    {
        // Kept across scene loads; when a later scene brings its own copy, that copy sees two
        // instances below and destroys itself, so the first copy and its store listener survive.
        DontDestroyOnLoad(this.gameObject);

        {
            if(FindObjectsOfType<InAppManager>().Length > 1)
            {
                Destroy(this.gameObject);
            }
            else
            {
                if(!instance)
                {
                    instance = this;
                }
            }
        }
    }


	void Start()
    {
        InitializePurchasing();
	}

    public void InitializePurchasing()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDConsumable_15000_Coins, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_45000_Coins, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable_95000_Coins, ProductType.Consumable);
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription);
        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed on
        // this object.
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(int coins)
    {
        // Only the three pack sizes map to products; any other value starts no purchase.
        switch (coins)
        {
            case 15000:
                BuyProductID(kProductIDConsumable_15000_Coins);
                break;
            case 45000:
                BuyProductID(kProductIDConsumable_45000_Coins);
                break;
            case 95000:
                BuyProductID(kProductIDConsumable_95000_Coins);
                break;
        }
    }

    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }

    void BuyProductID(string productId)
    {
        // Null until OnInitialized runs, so a purchase requested before initialization, or after
        // it failed, is dropped with a log line.
        if (m_StoreController != null)
        {
            m_StoreController.InitiatePurchase(productId);
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Returning Complete tells Unity IAP the purchase is finished, so a consumable can be bought
    /// again. Only the coin packs change state here; the non-consumable and subscription IDs are
    /// logged but grant nothing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        if (id == kProductIDConsumable_15000_Coins)
        {
            GAME.instance.user.coins += 15000;
        }
        else if (id == kProductIDConsumable_45000_Coins)
        {
            GAME.instance.user.coins += 45000;
        }
        else if (id == kProductIDConsumable_95000_Coins)
        {
            GAME.instance.user.coins += 95000;
        }
        Debug.Log("ProcessPurchase: PASS. Product: " + id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: FAIL. Product: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
    }

    //
    // Restore purchases, May be needed to activate subscription after user
    // has reinstalled game or changed phone on iOS.
    //
    public void RestorePurchases()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
}
