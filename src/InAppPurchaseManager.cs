using System;
using System.Collections.Generic;
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using Product = UnityEngine.Purchasing.Product;

/// <summary>
/// Buys the store's products through Unity IAP and settles each purchase with the game server:
/// the server first makes a purchase record (its id travels as the store payload), the store takes
/// the payment, then the server is told that the purchase finished (and pays the coins) or failed.
/// Purchases the store hands back without a Buy (left over from an earlier run) wait for
/// FinishPurchaseRestore.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// The kinds of products; the numbers are the server's item types (InAppPurchaseInfo.type).
    /// </summary>
    public enum ItemType
    {
        UNKNOWN = -1,
        BUY = 1,
        BANKRUPT = 2,
        FIRST = 3,
        COUPON_BUY = 4,
        SEASON = 5,
        ORB = 7,
        PIGGY = 8,
    }

    private static InAppPurchaseManager _instance;

    public static InAppPurchaseManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("InAppPurchaseManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<InAppPurchaseManager>();
            }
            return _instance;
        }
    }

    private IStoreController controller;
    private readonly Dictionary<string, ItemType> itemTypes = new Dictionary<string, ItemType>();
    private readonly List<Product> restored = new List<Product>();

    // The purchase in progress: the server's record id and the buyer's callbacks.
    private int purchaseId = -1;
    private Action<PurchaseResponse> actFinished;
    private Action<string> actFailed;

    public void InitializePurchasing(InAppPurchaseInfo[] infos)
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var info in infos)
        {
            itemTypes[info.gp_name] = (ItemType)info.type;
            builder.AddProduct(info.gp_name, info.cosumable != 0 ? ProductType.Consumable : ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public ItemType GetItemType(string productName)
    {
        ItemType type;
        return itemTypes.TryGetValue(productName, out type) ? type : ItemType.UNKNOWN;
    }

    /// <summary>
    /// Buys one product; exactly one of the callbacks is called, finished with the server's answer.
    /// </summary>
    public void Buy(string productName, Action<PurchaseResponse> finished, Action<string> failed)
    {
        if (controller == null)
        {
            failed("The store is not ready.");
            return;
        }

        NetworkManager.instance.CreateProductPurchase(GetItemType(productName), productName, id =>
        {
            if (id < 0)
            {
                failed("The purchase could not be created.");
                return;
            }

            purchaseId = id;
            actFinished = finished;
            actFailed = failed;
            controller.InitiatePurchase(productName, id.ToString());
        });
    }

    /// <summary>
    /// Settles with the server the purchases the store handed back outside a Buy. Their server
    /// record id is not known here (-1), so the server finds them by the store's order id.
    /// </summary>
    public void FinishPurchaseRestore()
    {
        foreach (var product in restored.ToArray())
        {
            restored.Remove(product);
            NetworkManager.instance.FinishPurchaseProduct(GetItemType(product.definition.id), MakePurchase(-1, product), response =>
            {
                if (response != null)
                    controller.ConfirmPendingPurchase(product);
            });
        }
    }

    private static ProductPurchase MakePurchase(int id, Product product)
    {
        return new ProductPurchase(id, product.transactionID, id.ToString(), product.receipt, null, null);
    }

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("InAppPurchaseManager::OnInitializeFailed " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Product product = e.purchasedProduct;
        if (purchaseId < 0)
        {
            restored.Add(product);
            return PurchaseProcessingResult.Pending;
        }

        int id = purchaseId;
        var finished = actFinished;
        var failed = actFailed;
        purchaseId = -1;

        NetworkManager.instance.FinishPurchaseProduct(GetItemType(product.definition.id), MakePurchase(id, product), response =>
        {
            if (response == null)
            {
                failed("The purchase could not be finished.");
                return;
            }
            controller.ConfirmPendingPurchase(product);
            finished(response);
        });
        return PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        if (purchaseId < 0)
            return;

        int id = purchaseId;
        var failed = actFailed;
        purchaseId = -1;

        NetworkManager.instance.FailedPurchaseProduct(GetItemType(product.definition.id), MakePurchase(id, product), ok => failed(reason.ToString()));
    }
    #endregion
}
