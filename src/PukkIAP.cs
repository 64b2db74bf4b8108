/*
 * Wraps Unity IAP for one non-consumable product, "premium". Construction starts store
 * initialization, and the store later calls OnInitialized, ProcessPurchase or OnPurchaseFailed on
 * this listener. BuyPremium and RestorePurchases act only once both the store controller and the
 * extension provider have arrived; before that they report Failed through their callbacks. A
 * premium purchase updates GameData and then raises OnPurchaseComplete. The controller and
 * extension provider are static, so every instance shares them, and a second instance treats
 * itself as already initialized.
 */
using PaperPlaneTools;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class PukkIAP : IStoreListener
{


    public Action<PurchaseResult, string> OnPurchaseComplete;
    public Action<PurchaseResult, string> OnRestoreComplete;

    /// <summary>
    /// Static, so the initialization state is shared across instances; IsInitialized needs both
    /// this and the extension provider to be set.
    /// </summary>
    private static IStoreController m_StoreController; 
    private static IExtensionProvider m_StoreExtensionProvider; 

    private GameData _gameData;
    /// <summary>
    /// The same id is registered with the builder, used to look up price metadata, and compared
    /// ordinally in ProcessPurchase.
    /// </summary>
    private string _premiumProductIdentifier = "premium";

    public PukkIAP(GameData pData)
    {
        _gameData = pData;
        InitializePurchasing();
    }

    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Filled from the premium product's store metadata in OnInitialized; stays null until
    /// initialization succeeds and the product is found.
    /// </summary>
    public string LocalizedPrice { get; private set; }
    public string LocalizedDescription { get; private set; }

    public void BuyPremium()
    {
        BuyProductID(_premiumProductIdentifier);
    }

    private void InitializePurchasing()
    {
        // Skips building a second configuration when the shared static controller already exists,
        // for example from an earlier instance.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(_premiumProductIdentifier, ProductType.NonConsumable);
        // Asynchronous: the outcome arrives later through OnInitialized or OnInitializeFailed on
        // this object.
        UnityPurchasing.Initialize(this, builder);
    }

    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A purchase starts only for a known product that the store marks as purchasable; the
            // result comes back through ProcessPurchase or OnPurchaseFailed, not from this call.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (OnPurchaseComplete != null)
                {
                    OnPurchaseComplete(PurchaseResult.Failed, "Not purchasing product, either is not found or is not available for purchase");
                }
            }
        }
        else
        {
            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(PurchaseResult.Failed, "IAP not initialized");
            }
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            if (OnRestoreComplete != null)
            {
                OnRestoreComplete(PurchaseResult.Failed, "IAP not initialized");
            }
            return;
        }

        // Restore runs only on iOS and macOS players, through the Apple extension; every other
        // platform reports Failed.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                if (OnRestoreComplete != null)
                {
                    // Reports None with the callback's result as text; any restored premium
                    // transaction reaches this class separately through ProcessPurchase, which
                    // awards the items.
                    OnRestoreComplete(PurchaseResult.None, result.ToString());
                }
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            if (OnRestoreComplete != null)
            {
                OnRestoreComplete(PurchaseResult.Failed, "Restore purhcases not supported on this platform");
            }
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Caches the localized price and description for display; if the product is missing, both
        // stay null.
        Product product = m_StoreController.products.WithID(_premiumProductIdentifier);
        if (product != null)
        {
            LocalizedPrice = product.metadata.localizedPriceString;
            LocalizedDescription = product.metadata.localizedDescription;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logged; IsInitialized stays false, so later buy or restore calls report "IAP not
        // initialized".
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The comparison is ordinal, so case must match exactly; any other product id is reported
        // as Failed but still returned as Complete below.
        if (String.Equals(args.purchasedProduct.definition.id, _premiumProductIdentifier, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AwardPremiumItems();

            if (OnPurchaseComplete != null)
            {
                // On success the message argument carries the store-specific id rather than an
                // error text.
                OnPurchaseComplete(PurchaseResult.Purchased, args.purchasedProduct.definition.storeSpecificId);
            }
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(PurchaseResult.Failed, "Id: " + args.purchasedProduct.definition.id);
            }
        }

        // Complete tells the store the transaction is finished, whichever branch ran, so it is not
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }

    private void AwardPremiumItems()
    {
        // Setting Premium makes RestartManager finish every restart at once, with no ads or
        // popups.
        _gameData.ApplicationData.SetPaymentModel(PaymentModel.Premium);
        _gameData.AssetsData.UnlockHelmet(67);
        _gameData.AssetsData.UnlockMouth(47);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        if (OnPurchaseComplete != null)
        {
            // Failures reuse OnPurchaseComplete, with the failure reason as the message.
            OnPurchaseComplete(PurchaseResult.Failed, "Reason: " + failureReason.ToString());
        }
    }
}
