// Stands in for Prime31's Google In-App Billing plug-in for Android (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo). No store is reached: billing answers unpaid. A purchase ends in purchaseFailedEvent and the
// inventory holds no purchases (each SKU asked for is listed at one test price, 1200 won), unless a test has called
// GoogleIAB.PayNextPurchaseForTest(), which makes the next purchase succeed (once); a test driving the Player's
// process passes its persistent folder, where the call leaves a mark that the next purchase takes. A paid purchase
// is signed, here with HMAC-SHA256 of the purchase data keyed by the public key the game gave init, so the server
// stand-in can tell a purchase this stand-in made from any other. Answers arrive on a later frame, from the
// manager's Update.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public static class GoogleIAB
{
    static bool billingSetUp;
    static bool payNextPurchase;
    static string key;
    static readonly List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

    // For tests only: the next purchaseProduct answers paid.
    public static void PayNextPurchaseForTest()
    {
        payNextPurchase = true;
    }

    // For tests only: the next purchaseProduct of the Player running on this persistent folder answers paid.
    public static void PayNextPurchaseForTest(string persistentDataPath)
    {
        File.WriteAllText(Path.Combine(persistentDataPath, "PayNextPurchaseForTest"), string.Empty);
    }

    // The signature of a paid purchase: base64 HMAC-SHA256 of its data, keyed by the game's public key.
    public static string Sign(string publicKey, string purchaseData)
    {
        using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(publicKey)))
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(purchaseData)));
    }

    public static void init(string publicKey)
    {
        key = publicKey;
        billingSetUp = true;
        GoogleIABManager.billingSupported();
    }

    public static bool areSubscriptionsSupported()
    {
        return billingSetUp;
    }

    public static void queryInventory(string[] skus)
    {
        List<GooglePurchase> purchases = ownedPurchases.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
        List<GoogleSkuInfo> details = new List<GoogleSkuInfo>();
        foreach (string sku in skus)
            details.Add(new GoogleSkuInfo { productId = sku, price = "1200" });
        GoogleIABManager.queryInventorySucceeded(purchases, details);
    }

    public static void purchaseProduct(string sku)
    {
        string mark = Path.Combine(Application.persistentDataPath, "PayNextPurchaseForTest");
        if (File.Exists(mark))
        {
            File.Delete(mark);
            payNextPurchase = true;
        }
        if (!payNextPurchase)
        {
            GoogleIABManager.purchaseFailed("User canceled. (response: 1:User Canceled)");
            return;
        }
        payNextPurchase = false;
        GooglePurchase purchase = new GooglePurchase();
        purchase.productId = sku;
        // Each order id is new, as the store's are, whichever device or run made it.
        purchase.orderId = "TEST.ORDER." + Guid.NewGuid().ToString("N");
        purchase.originalJson = JsonConvert.SerializeObject(new Dictionary<string, object> { { "orderId", purchase.orderId }, { "productId", sku }, { "purchaseState", 0 } });
        purchase.signature = Sign(key, purchase.originalJson);
        ownedPurchases.Add(purchase);
        GoogleIABManager.purchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = ownedPurchases.Find(p => p.productId == sku);
        if (purchase == null)
        {
            GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku);
            return;
        }
        ownedPurchases.Remove(purchase);
        GoogleIABManager.consumePurchaseSucceeded(purchase);
    }
}

public class GoogleIABManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    static GoogleIABManager instance;
    readonly Queue<Action> pending = new Queue<Action>();

    static void Post(Action answer)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("GoogleIABManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<GoogleIABManager>();
        }
        instance.pending.Enqueue(answer);
    }

    void Update()
    {
        for (int n = pending.Count; n > 0; n--)
            pending.Dequeue()();
    }

    internal static void billingSupported()
    {
        Post(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
    }

    internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Post(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); });
    }

    internal static void purchaseSucceeded(GooglePurchase purchase)
    {
        Post(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); });
    }

    internal static void purchaseFailed(string error)
    {
        Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); });
    }

    internal static void consumePurchaseSucceeded(GooglePurchase purchase)
    {
        Post(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); });
    }

    internal static void consumePurchaseFailed(string error)
    {
        Post(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); });
    }
}

public class GooglePurchase
{
    public string productId;
    public string orderId;
    public string originalJson;
    public string signature;

    public override string ToString()
    {
        return string.Format("<GooglePurchase> productId: {0}, orderId: {1}", productId, orderId);
    }
}

public class GoogleSkuInfo
{
    public string productId;
    public string price;
}
