/*
 * Connects the game to Unity IAP. On Start it registers every entry of
 * AdsManager.Instance.productIds with the store, and once the store is ready it caches each
 * product's localized price in PlayerPrefs for MyAdsManager.Set_InAppPrice. Purchases start by
 * index or id through BuyProductID, and the store answers later through the IStoreListener
 * callbacks. Success is forwarded to AdsManager.PurchaseSuccess, and both success and failure are
 * tracked with FirebaseAnalyticsHandler. The controller and extension provider are static, so all
 * instances share them and nothing can be bought before OnInitialized stores them.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static and set only by OnInitialized. Its being non-null is what makes Start skip a second
    /// initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// Filled in OnInitialized with store products keyed by their ids.
    /// </summary>
    protected internal Dictionary<string, Product> productsDict = new Dictionary<string, Product>();

    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    private Product[] products;

    private static Purchaser _instance;
    public static Purchaser Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found lazily in the scene on first access. It stays null if no Purchaser
                // component exists.
                _instance = FindObjectOfType<Purchaser>();
            }
            return _instance;
        }
    }

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // The Google Play public key comes from AdsManager, so AdsManager.Instance must exist
        // before this runs.
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(AdsManager.Instance.storePublicKey);
        for (int i = 0; i < AdsManager.Instance.productIds.Length; i++)
        {
            // Each entry registers as consumable or non-consumable depending on its isConsumable
            // flag, and its Google Play id is the same string as its product id.
            if (AdsManager.Instance.productIds[i].isConsumable)
                builder.AddProduct(AdsManager.Instance.productIds[i].id, ProductType.Consumable, new IDs() {
            { AdsManager.Instance.productIds[i].id, GooglePlay.Name }});
            else
                builder.AddProduct(AdsManager.Instance.productIds[i].id, ProductType.NonConsumable, new IDs() {
            { AdsManager.Instance.productIds[i].id, GooglePlay.Name }});
        }

        // Initialization completes asynchronously, ending in either OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// This goes through the same checks as any id, so the purchase only starts if the store
    /// catalog contains kProductIDConsumable.
    /// </summary>
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
       BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }

     public void BuyProductID(int index)
    {
        // Uses the same productIds indexing as MyAdsManager.Set_InAppPrice. An index outside the
        // array throws.
        BuyProductID(AdsManager.Instance.productIds[index].id);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // Unknown ids and unavailable products only log. No failure callback fires, so callers
            // get no result.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result arrives later through ProcessPurchase or OnPurchaseFailed, not from
                // this call.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is only attempted on iPhone and macOS players. Other platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS " + controller.products.all.Length);
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        ProductCollection _products = m_StoreController.products;
        // Keeps the full product array from the controller alongside the dictionary.
        products = _products.all;
        for (int i = 0; i < products.Length; i++)
        {
            // Dictionary.Add throws if an id is already present, which would happen if this ran
            // twice on the same instance.
            productsDict.Add(products[i].definition.id, products[i]);
            // Caches each localized price in PlayerPrefs under the product id. Because it
            // persists, Set_InAppPrice can show a price from an earlier run before the store is
            // ready.
            PlayerPrefs.SetString(products[i].definition.id, products[i].metadata.localizedPriceString);
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs the reason. The controller stays null, so every later purchase or restore
        // attempt fails its IsInitialized check.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    //adding the Event Handler(Counting Purchase Success && Fail)
    //to trigger the Purchase Transaction to an Analytic Handler 
    //and implementing that call in the ProceessPurchase and PurchaseFailed Methods!!

    private void PurchaseSucceded(Product purchase)
    {
        // Forwards the product id to AdsManager before the analytics event is sent.
        AdsManager.Instance.PurchaseSuccess(purchase.definition.id);
        FirebaseAnalyticsHandler.TrackEvent(purchase.definition.id,"success");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        PurchaseSucceded(args.purchasedProduct);
        Product item = args.purchasedProduct;
        Dictionary<string, string> productCatalog = new Dictionary<string, string>();
        productCatalog.Add(item.definition.id, item.metadata.localizedDescription);


        // Returning Complete tells the store the transaction is finished, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Failures only produce an analytics event. No message reaches the player from here.
        FirebaseAnalyticsHandler.TrackEvent(product.definition.id, "failed");
    }


    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
}
