// Stand-in for the Android in-app billing plugin (AndroidInAppPurchaseManager and its results):
// the store connects and lists no products; every purchase answers unpaid, unless a test's own
// call to PayNextPurchase makes the next one succeed. Answers come in the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate
{
    public string SKU, signature, originalJson;
}

public class GoogleProductTemplate
{
    public string Title, OriginalJson;
}

public class GoogleInventory
{
    public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
}

public class BillingResult
{
    public bool isSuccess;
    public int response;
    public string message;
    public GooglePurchaseTemplate purchase;

    internal BillingResult(bool success, string sku = "")
    {
        isSuccess = success;
        response = success ? 0 : 1;
        message = success ? "OK" : "User canceled";
        purchase = new GooglePurchaseTemplate { SKU = sku, signature = "", originalJson = "{\"productId\":\"" + sku + "\"}" };
    }
}

public class AndroidInAppPurchaseManager
{
    static AndroidInAppPurchaseManager instance;
    bool paysNext;

    static AndroidInAppPurchaseManager()
    {
        Host.Resets.Add(() => { instance = null; ActionBillingSetupFinished = ActionProductPurchased = ActionProductConsumed = ActionRetrieveProducsFinished = null; });
    }

    public static Action<BillingResult> ActionBillingSetupFinished, ActionProductPurchased, ActionProductConsumed, ActionRetrieveProducsFinished;

    public static AndroidInAppPurchaseManager Instance { get { return instance ?? (instance = new AndroidInAppPurchaseManager()); } }

    public GoogleInventory Inventory = new GoogleInventory();

    static void Answer(Func<Action<BillingResult>> action, BillingResult result)
    {
        Host.Later(() => { if (action() != null) action()(result); });
    }

    public void LoadStore() { Answer(() => ActionBillingSetupFinished, new BillingResult(true)); }
    public void RetrieveProducDetails() { Answer(() => ActionRetrieveProducsFinished, new BillingResult(true)); }
    public void Consume(string sku) { Answer(() => ActionProductConsumed, new BillingResult(true, sku)); }

    public void Purchase(string sku)
    {
        Answer(() => ActionProductPurchased, new BillingResult(paysNext, sku));
        paysNext = false;
    }

    /// <summary>For tests only: the next purchase is paid.</summary>
    public void PayNextPurchase() { paysNext = true; }
}
