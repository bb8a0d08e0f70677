/*
 * Runs in-app purchases through Unity IAP for Google Play. InitializePurchasing registers every
 * IapProducts entry, and OnInitialized stores the controller when initialization finishes; buy
 * then starts a purchase. ProcessPurchase either hands the result straight to handlePurchaseResult
 * or first posts the receipt to a validation server in the sendPostReceipt coroutine.
 * handlePurchaseResult matches the purchased id against IapProducts and invokes that entry's
 * callback. The checkReceipt field, set by whichever buy or restore call came last, decides which
 * path the next ProcessPurchase takes, while loadingLabel and label show progress text.
 */
using System;
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.UI;

public class IapManager : MonoBehaviour, IStoreListener
{


    /// <summary>
    /// Set by the first instance's Awake; later instances leave it pointing at the first.
    /// </summary>
    public static IapManager Instance = null;

    [Serializable]
    public struct IapItem
    {
        public string id;
        public ProductType productType;
        public Percent.BoolEvent onPurchaseProcessComplete;
    }

    /// <summary>
    /// Both fields are static, so all instances share one store connection, and IsInitialized needs
    /// both of them set.
    /// </summary>
    private static IStoreController m_StoreController; // IAP 구매가 가능하도록 해주는 Unity 인터페이스
    private static IExtensionProvider m_StoreExtensionProvider; // 특정 플랫폼에만 구현되는 것을 위해 사용

    public string publicKey = "";

    public IapItem[] IapProducts;

    public Percent.BoolEvent OnPurchaseFail;

    public string receiptUrl = @"https://api.receipt.example/v3/receipt/validation";
    public string receiptDevUrl = @"https://adev.receipt.example/v3/receipt/validation";

    private string gameID = string.Empty;
    private string uuid = "0000";

    /// <summary>
    /// Chooses the ProcessPurchase path: true posts the receipt for validation first, false reports
    /// the purchase directly.
    /// </summary>
    private bool checkReceipt = true;


    private bool created = false;
    private bool isBuying;

    public GameObject loadingLabel;
    public Text label;

    private void ShowLabel(string text)
    {
        // Turning the object off before turning it on re-runs OnDisable and OnEnable on its
        // components, even when the label was already showing.
        loadingLabel.SetActive(false);
        loadingLabel.SetActive(true);
        label.text = text;
    }

    private void Awake()
    {
        if (Instance != null)
            return;

        Instance = this;
    }



    public void loginFail(bool isSuccess)
    {
        Debug.Log("IBS Login Fail");
    }   




    void Start()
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
            Debug.Log("Purchasing is alreay initialize");
            return;
        }

        ConfigurationBuilder configuration = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < IapProducts.Length; ++i)
        {
            // Each product's Google Play store id is the same string as its own id.
            configuration.AddProduct(IapProducts[i].id, IapProducts[i].productType, new IDs()
            {
                {  IapProducts[i].id, GooglePlay.Name },
            });
        }

        configuration.Configure<IGooglePlayConfiguration>().SetPublicKey(publicKey);

        // Initialization is asynchronous; BuyProductID fails until OnInitialized has stored the
        // controller.
        UnityPurchasing.Initialize(this, configuration);

        makeAndroidRestore();
    }//.. InitializePurchasing

    private void makeAndroidRestore()
    {

        try
        {
            UnityPurchasing.ClearTransactionLog();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void buy(int index)
    {
        // isBuying is cleared by a timer three seconds after BuyProductID, not when the purchase
        // finishes, so this only throttles repeated taps.
        if (isBuying)
            return;

        checkReceipt = true;
        BuyProductID(IapProducts[index].id);


    }

    void buyOncePerSec()
    {
        isBuying = false;
    }

    /// <summary>
    /// Replaces the product's callback and sets checkReceipt from the argument, which defaults to
    /// false and so skips validation; this overload does not consult isBuying.
    /// </summary>
    public void buy(int index, Percent.BoolEvent onPurchaseProcessComplete, bool checkReceipt = false)
    {
        this.checkReceipt = checkReceipt;
        setPurchaseEvent(index, onPurchaseProcessComplete);
        BuyProductID(IapProducts[index].id);
    }

    private void BuyProductID(string productId)
    {
        ShowLabel("LOADING");
        gameID = Percent.Config.GAME_ID.ToString();
        if (Percent.UUIDLoader.hasUUID() == true)
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        isBuying = true;
        // buyOncePerSec is invoked by name as a string, so renaming that method stops the flag
        // from being cleared.
        Invoke("buyOncePerSec", 3);

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); 
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // Reached when the id is not registered or the store marks the product
                // unavailable.
                ShowLabel("fail");

                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

            }
        }
        else
        {
            ShowLabel("fail");

            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        // Any purchase that ProcessPurchase receives after this skips receipt validation.
        checkReceipt = false;
        makeAndroidRestore();
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // Returning Complete at once tells Unity IAP the transaction is finished, even while the
        // validation coroutine is still running.
        if (checkReceipt == true)
        {
            StartCoroutine(sendPostReceipt(args));
        }
        else
        {
            handlePurchaseResult(args);
        }

        return PurchaseProcessingResult.Complete;
    }

    void handlePurchaseResult(PurchaseEventArgs args)
    {
        // Takes the first entry whose id matches ordinally. With no match, the purchase is shown
        // as failed and no callback runs.
        for (int i = 0; i < IapProducts.Length; ++i)
        {
            if (isMyProductIdEqualsPurchaseProductDefId(IapProducts[i].id, args.purchasedProduct.definition.id) == true)
            {
                // Only true is ever passed to the product callback.
                if (IapProducts[i].onPurchaseProcessComplete != null) IapProducts[i].onPurchaseProcessComplete.Invoke(true);
                ShowLabel("purchase success");
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, args.purchasedProduct.metadata.localizedPriceString, string.Empty);
                return;


            }
        }

        ShowLabel("purchase fail");
        Debug.Log("PURCHASE FAILED");



    }

    bool isMyProductIdEqualsPurchaseProductDefId(string myProductId, string id)
    {
        if (string.Equals(id, myProductId, StringComparison.Ordinal) == true)
            return true;

        return false;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed : " + failureReason.ToString());
        ShowLabel("purchase fail");
    }

    void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    public void setPurchaseEvent(int index, Percent.BoolEvent callBack)
    {
        IapProducts[index].onPurchaseProcessComplete = callBack;
    }
    IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");
        string os = "android";
        string payload = buildAndroidPayload(args);


        Debug.Log("receipt payload length : " + payload.Length);



        gameID = Percent.Config.GAME_ID.ToString();
        if (Percent.UUIDLoader.hasUUID() == true)
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);

        string url = receiptUrl;

        // This is logged before the debug-build switch below, so the log always shows receiptUrl.
        Debug.Log("url : " + url + data.data.ToString());

        if (Debug.isDebugBuild == true)
        {
            url = receiptDevUrl;
        }

        WWW www = new WWW(url, data);

        float timer = 0.0f;
        ShowLabel("loading");
        // Polls once per frame, adding Time.deltaTime each time. After more than 10 seconds, the
        // purchase is reported without a server answer.
        while (www.isDone == false)
        {
            if (timer > 10.0f)
            {
                Debug.Log("Receipt request time expired");

                handlePurchaseResult(args);
                www.Dispose();
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        yield return www;

        // An exact "false" answer ends here without calling handlePurchaseResult, so no callback
        // fires; "true" or any other text reports the purchase.
        if (www.text.Equals("false"))
        {
            www.Dispose();
            Debug.Log("Time to close");

            yield break;
        }

        if (www.text.Equals("true"))
        {
            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            handlePurchaseResult(args);
        }
        else
        {
            Debug.Log("Receipt validation No Response.");

            handlePurchaseResult(args);
        }

        www.Dispose();
    }


    string buildAndroidPayload(PurchaseEventArgs args)
    {
        // Builds a JSON object with packageName, productId and token fields.
        var sb = new StringBuilder();
        sb.Append("{\"packageName\":\"");
        sb.Append(Application.identifier);
        sb.Append("\",\"productId\":\"");
        sb.Append(args.purchasedProduct.definition.id);
        sb.Append("\",\"token\":\"");

        string purchaseReceipt = args.purchasedProduct.receipt;

        // Removing every backslash turns escaped quotes inside the receipt into plain quotes, so
        // the token field can be matched as text.
        string s2 = purchaseReceipt.Replace(@"\", "");
        var splitStr = s2.Split(',');

        string splitStr2 = string.Empty;
        // Keeps the last comma-separated piece that mentions purchaseToken; if none does, the
        // token stays empty.
        for (int i = 0; i < splitStr.Length; i++)
        {
            if (splitStr[i].Contains("purchaseToken"))
                splitStr2 = splitStr[i];
        }

        splitStr2 = splitStr2.Replace(@"""purchaseToken"":""", "");


        // Strips the quote-brace-quote tail: a piece reading "purchaseToken":"abc"}" becomes
        // abc"}" after the previous Replace and abc after this one.
        string token = splitStr2.Replace(@""""+"}"+@"""", "");

        sb.Append(token); // get token
        sb.Append("\"}");

        return sb.ToString();
    }
}
