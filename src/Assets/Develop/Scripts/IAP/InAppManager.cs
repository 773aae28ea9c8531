using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class InAppManager : MonoBehaviour
{
    public static string kProductIDConsumable_15000_Coins = "iap_15000_coins";
    public static string kProductIDConsumable_45000_Coins = "iap_45000_coins";
    public static string kProductIDConsumable_95000_Coins = "iap_95000_coins";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    public static InAppManager instance = null;

    private void Awake()
    {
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
        
	}

    public void InitializePurchasing()
    {
        
    }

    public void BuyConsumable(int coins)
    {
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
