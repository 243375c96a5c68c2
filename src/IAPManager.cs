using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Listens to Unity IAP and sells one non-consumable remove-ads product. Both store references are
/// static, so they outlive this component, and a later IAPManager reuses them.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    #region SINGLETON PATTERN
    public static IAPManager singleton { get; private set; }
	#endregion

    /// <summary>
    /// Set only in OnInitialized. IsInitialized needs both of them to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;  
    private static IExtensionProvider m_StoreExtensionProvider; 

    /// <summary>
    /// Fallback product id, used whenever GamePreferences.singleton is null. It must stay a const
    /// because ProcessPurchase uses it as a switch case label.
    /// </summary>
    public const string PRODUCT_REMOVE_ADS = "removeads";

    private void Awake()
    {
        // The first instance to wake keeps the slot. Later instances stay alive but are not
        // reachable through singleton.
        if (IAPManager.singleton == null)
            IAPManager.singleton = this;
    }

    void Start()
    {
        // The controller is static, so after a scene reload a new IAPManager finds it already set
        // and skips initialization.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    //BUSINESS LOGIC
    public void InitializePurchasing() 
    {
        // Returns early only after OnInitialized has stored both references.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The id registered here has to match the id Buy_RemoveAds buys and ProcessPurchase
        // checks. All three choose it with the same GamePreferences null check.
        if (GamePreferences.singleton != null)
        {
            Debug.LogWarning("We have added a product for sale. Please make sure that your developer's account In App Product has this ID: " + GamePreferences.singleton.REMOVE_ADS_ID);
            builder.AddProduct(GamePreferences.singleton.REMOVE_ADS_ID, ProductType.NonConsumable); 
        }
        else
        {
            Debug.LogWarning("We have added a product to sale. We added the basic id: removeads because GamePreferences couldn't be found.");
            builder.AddProduct(IAPManager.PRODUCT_REMOVE_ADS, ProductType.NonConsumable);
        }

        // Initialization is asynchronous and reports through OnInitialized or OnInitializeFailed.
        // Until then IsInitialized is false, and buying or restoring only logs.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Purchasing must be initialized first. The outcome arrives later, through ProcessPurchase or
    /// OnPurchaseFailed, not from this call.
    /// </summary>
    void BuyProductID(string productId)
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
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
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
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Only Apple platforms run a restore. Restored products come back through ProcessPurchase like
    /// new purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // IStoreListener //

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
    /// Returning Complete tells Unity IAP the transaction is finished, so it is not delivered
    /// again. Unrecognized product ids are completed too.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (GamePreferences.singleton != null)
        {
            if (string.Equals(GamePreferences.singleton.REMOVE_ADS_ID, args.purchasedProduct.definition.id))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                Debug.Log("The player has paid to remove ads.");
                // Only sets the flag to true, so a repeated delivery or a restore leaves the same
                // state. If the player data key is missing, nothing is stored, yet the purchase is
                // still returned as Complete below.
                SaveSystemManager.PaidToRemoveAds();

                if (MenuSceneController.singleton != null)
                {
                    // Refreshes the menu so the remove-ads state shows at once. Outside the menu
                    // scene only a warning is logged.
                    MenuSceneController.singleton.InitializeUI();
                }
                else
                {
                    Debug.LogWarning("We have tried to refresh the settings panel in the menu scene but the UIController singleton is null.");
                }
            }
            // Or ... an unknown product has been purchased by this user. Fill in additional products here....
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
        }
        else 
        {
            // A switch needs constant labels, which is why the fallback id is a const.
            switch (args.purchasedProduct.definition.id)
            {
                case IAPManager.PRODUCT_REMOVE_ADS:
                    Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                    Debug.Log("The player has paid to remove ads.");
                    SaveSystemManager.PaidToRemoveAds();
                    if (MenuSceneController.singleton != null)
                    {
                        MenuSceneController.singleton.InitializeUI();
                    }
                    else 
                    {
                        Debug.LogWarning("We have tried to refresh the settings panel in the menu scene but the UIController singleton is null.");
                    }
                    break;
                default:
                    Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                    break;
            }
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
         product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Picks the product id by the same rule as InitializePurchasing, so it buys the product that
    /// was registered.
    /// </summary>
    public void Buy_RemoveAds()
    {
        if (GamePreferences.singleton != null)
        {
            Debug.LogWarning("Please make sure that you set the correct ID in Game Preferences.");
            BuyProductID(GamePreferences.singleton.REMOVE_ADS_ID); 
        }
        else 
        {
            BuyProductID(PRODUCT_REMOVE_ADS);
        }
    }

}   // END class IAPManager
