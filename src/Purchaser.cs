using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public enum DialogInterface
{
    Positive = -1,
    Negative = -2,
    Neutral = -3
}

/// <summary>
/// Shop screen: sells gem packs and ad removal, and shows the "GemsCount" balance in Stars.
/// </summary>
public class Purchaser : MonoBehaviour,IStoreListener
{
    public Text Stars;
    /// <summary>
    /// Static so the store connection survives scene reloads; Start then skips initializing again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static Purchaser Instance
    { get; set; }

    public static string PRODUCT_50COINS = "coins50";
    public static string PRODUCT_100COINS = "coins100";
    public static string PRODUCT_200COINS = "coins200";
    public static string PRODUCT_500COINS = "coins500";
    public static string PRODUCT_5000COINS= "5000coins";
    public static string PRODUCT_NO_ADS = "ads9";


    void Awake()
    {
        Stars.text = "" + (PlayerPrefs.GetInt("GemsCount", 0));

        // "NoAds" is set to 1 only when the no-ads product is processed, and it is checked on
        // every load to keep ads off.
        int noads = PlayerPrefs.GetInt("NoAds", 0);
        if (noads == 1)
        {
            AdmobAd.Instance().DisableAd();
        }
        Instance = this;

    }

    /// <summary>
    /// Redrawn every frame so any gem change shows up, including the 5000 pack and the ad reward,
    /// which do not set Stars themselves.
    /// </summary>
    void Update()
    {
        Stars.text = "" + (PlayerPrefs.GetInt("GemsCount", 0));
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct(PRODUCT_50COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_100COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_200COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_500COINS, ProductType.Consumable);
        builder.AddProduct(PRODUCT_5000COINS, ProductType.Consumable);
        // NonConsumable, so the store keeps a record of ad removal; the coin packs are Consumable
        // and can be bought repeatedly.
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);
    
        

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy50COINS()
    {
        BuyProductID(PRODUCT_50COINS);
    }
    public void Buy100COINS()
    {
        BuyProductID(PRODUCT_100COINS);
    }
    public void Buy200COINS()
    {
        BuyProductID(PRODUCT_200COINS);
    }
    public void Buy500COINS()
    {
        BuyProductID(PRODUCT_500COINS);
    }
    public void Buy5000COINS()
    {
        BuyProductID(PRODUCT_5000COINS);
    }
    public void BuyNoAds()
    {
        BuyProductID(PRODUCT_NO_ADS);
    }


    /// <summary>
    /// Purchases start only after OnInitialized has stored both references; before that a tap is
    /// only logged.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retry initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    /// <summary>
    /// Runs once the store answers UnityPurchasing.Initialize; until then IsInitialized returns
    /// false.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Always returns Complete, unrecognized ids included, so the store does not deliver the same
    /// purchase again. Each pack adds to the stored balance; 120 gems plus "coins100" gives 220.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_50COINS, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("GemsCount", PlayerPrefs.GetInt("GemsCount", 0) + 50);
            Stars.text = "" + PlayerPrefs.GetInt("GemsCount", 0);
            Debug.Log(string.Format("You have just bought 50 coins"));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_100COINS, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("GemsCount", PlayerPrefs.GetInt("GemsCount", 0) + 100);
            Stars.text = "" + PlayerPrefs.GetInt("GemsCount", 0);
            Debug.Log(string.Format("You have just bought 100 coins"));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_200COINS, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("GemsCount", PlayerPrefs.GetInt("GemsCount", 0) + 200);
            Stars.text = "" + PlayerPrefs.GetInt("GemsCount", 0);
            Debug.Log(string.Format("You have just bought 200 coins"));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_500COINS, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("GemsCount", PlayerPrefs.GetInt("GemsCount", 0) + 500);
            Stars.text = "" + PlayerPrefs.GetInt("GemsCount", 0);
            Debug.Log(string.Format("You have just bought 500 coins"));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_5000COINS, StringComparison.Ordinal))
        {
            int noOfCoins = PlayerPrefs.GetInt("GemsCount", 0);
            noOfCoins+=5000;
            PlayerPrefs.SetInt("GemsCount", noOfCoins);
            Debug.Log(string.Format("You have just bought 5000 coins"));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.Ordinal))
        {
            // Ad removal is stored as the flag 1, which Awake checks on later loads.
            int noAdsCount = PlayerPrefs.GetInt("NoAds", 0);
            noAdsCount = 1;
            PlayerPrefs.SetInt("NoAds", noAdsCount);
            AdmobAd.Instance().DisableAd();

            Debug.Log(string.Format("No Ads"));
        }
        
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific id, which can differ from the id passed to BuyProductID.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Shows the ad only when it is ready; otherwise nothing happens and no reward is given.
    /// </summary>
    public void ShowUnityAd(string zone = "rewardedVideo")
    {
    ShowOptions options = new ShowOptions();
    options.resultCallback = AdCallbackHandler;

        if (Advertisement.IsReady(zone) && Advertisement.isInitialized)
        {
            Advertisement.Show(zone, options);
            Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
        }
    }

    void AdCallbackHandler(ShowResult optionsResult)
    {
        switch (optionsResult)
        {
            case ShowResult.Finished:
                // A finished ad here grants 20 gems, while RewardedAds grants 15.
                PlayerPrefs.SetInt("GemsCount", PlayerPrefs.GetInt("GemsCount", 0) + 20);
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                break;
        }
    }
}
