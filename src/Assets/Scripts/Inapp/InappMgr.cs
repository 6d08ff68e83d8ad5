/*
 * InitializePurchasing registers the ad removal as non-consumable and the three packs as
 * consumable, and Unity IAP answers through the IStoreListener callbacks. IsInitialized becomes
 * true only once OnInitialized has stored both the controller and the extension provider. A
 * purchase opens the loading box and hands the product to the store, which then calls
 * ProcessPurchase or OnPurchaseFailed. The ad removal is a flag in ObscuredPrefs; RestorePurchase
 * also sets it when the store reports a receipt.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

// In-app purchases (Unity IAP): the cash packs of the cash shop and the ad removal.
// A processed purchase grants what the product sells and sends its receipt to the server;
// the menu hides its banner and ad-removal button once the ad removal is had (UIMainDlg.Update).
public class InappMgr : MonoBehaviour, IStoreListener
{
    static private InappMgr m_instance;

    public static InappMgr Instance
    {
        get
        {
            if (null == m_instance)
            {
                GameObject obj = new GameObject("InappMgr");
                DontDestroyOnLoad(obj);
                m_instance = obj.AddComponent<InappMgr>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// These are the product ids registered with the store; kAdsDelete is also the ObscuredPrefs
    /// key of the ad removal flag.
    /// </summary>
    const string kAdsDelete = "ads_delete";
    const string kGold_1 = "gold_1";
    const string kGold_2 = "gold_2";
    const string kGold_3 = "gold_3";

    // the cash packs in the order of UIInappHomeSlot_BuyCash.rewardGold (0..2)
    static readonly string[] ms_goldList = { kGold_1, kGold_2, kGold_3 };

    private IStoreController m_storeController;
    private IExtensionProvider m_storeExtensionProvider;

    public string getAddDelete { get { return kAdsDelete; } }
    public string getGold_1 { get { return kGold_1; } }
    public string getGold_2 { get { return kGold_2; } }
    public string getGold_3 { get { return kGold_3; } }

    public bool IsInitialized()
    {
        return null != m_storeController && null != m_storeExtensionProvider;
    }

    public void InitializePurchasing()
    {
        // Once OnInitialized has stored the store, later calls return at once.
        if (IsInitialized())
            return;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kAdsDelete, ProductType.NonConsumable);
        for (int i = 0; i < ms_goldList.Length; ++i)
        {
            builder.AddProduct(ms_goldList[i], ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    // ads removed (bought or restored)
    public bool IsAdsHave()
    {
        return ObscuredPrefs.GetBool(kAdsDelete, false);
    }

    public string GetCost(string _productId)
    {
        // Returns empty text while the store is not ready or when the id is unknown, so callers
        // get an empty price rather than an exception.
        if (!IsInitialized())
            return string.Empty;

        Product product = m_storeController.products.WithID(_productId);
        if (null == product)
            return string.Empty;

        return product.metadata.localizedPriceString;
    }

    public void BuyProductID(string _productId)
    {
        if (!IsInitialized())
        {
            Debug.LogError("InappMgr::BuyProductID()[ not initialized ] " + _productId);
            // A purchase asked for before the store is ready is dropped; the call only starts
            // initialization, so a later attempt can succeed.
            InitializePurchasing();
            return;
        }

        Product product = m_storeController.products.WithID(_productId);
        if (null == product || !product.availableToPurchase)
        {
            Debug.LogError("InappMgr::BuyProductID()[ not available ] " + _productId);
            return;
        }

        if (null != MonoSingletonBase<UIMsgBoxMgr>.Instance)
        {
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();
        }

        m_storeController.InitiatePurchase(product);
    }

    // the ad removal already paid for comes back (Google Play keeps its receipt)
    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            InitializePurchasing();
            return;
        }

        // Only the ad removal is restored, because cash packs are consumed when they are bought.
        Product product = m_storeController.products.WithID(kAdsDelete);
        if (null != product && product.hasReceipt)
        {
            SetAdsDelete();
        }
    }

    void SetAdsDelete()
    {
        // The flag is saved at once so it survives a restart right after buying.
        ObscuredPrefs.SetBool(kAdsDelete, true);
        ObscuredPrefs.Save();
    }

    void AddCash(int _slot)
    {
        // The slot indexes Define's pack amounts; for example, slot 1 (gold_2) adds 550 cash.
        long cash = Define.GetRewardGold(_slot);

        GameInfoMgr.Instance.gameData.AddCash(cash);
        GameInfoMgr.Instance.gameData.Save();

        // The message box is shown only when its manager exists and the string table is loaded,
        // but the cash is granted and saved either way.
        if (null != MonoSingletonBase<UIMsgBoxMgr>.Instance && null != XcSingleton<TableMgr>.Instance.stringTable)
        {
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(string.Format(XcSingleton<TableMgr>.Instance.stringTable.GetText(12), MathUtil.GetGoldString(cash)));
        }
    }

    #region IStoreListener

    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {
        m_storeController = _controller;
        m_storeExtensionProvider = _extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason _error)
    {
        Debug.LogError("InappMgr::OnInitializeFailed() : " + _error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
    {
        string productId = _args.purchasedProduct.definition.id;

        if (string.Equals(productId, kAdsDelete, StringComparison.Ordinal))
        {
            SetAdsDelete();
        }
        else
        {
            // Any other id is treated as a cash pack, and its position in ms_goldList picks the
            // amount, so gold_3 gives slot 2.
            AddCash(Array.IndexOf(ms_goldList, productId));
        }

        // Every processed purchase, whether ad removal or pack, sends its receipt and product id
        // to the server through HttpMgr's inapp request.
        HttpMgr.Instance.inapp.Receipt = _args.purchasedProduct.receipt;
        HttpMgr.Instance.inapp.ProductName = productId;
        HttpMgr.Instance.SendHttp(HttpMgr.Instance.inapp);

        // Complete tells Unity IAP the purchase is finished, so the product is not delivered again
        // on the next launch; the reward was already granted and saved above.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason)
    {
        // _product may be null, so its id is read only when it is present.
        Debug.Log("InappMgr::OnPurchaseFailed() : " + (null == _product ? string.Empty : _product.definition.id) + " " + _reason);

        if (null != MonoSingletonBase<UIMsgBoxMgr>.Instance)
        {
            MonoSingletonBase<UIMsgBoxMgr>.Instance.CloseLoading();
            MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(13));
        }
    }

    #endregion
}
