/*
 * Handles in-app purchases through the Android billing manager and a cross-platform purchase
 * manager, and reports every outcome through one callback that Init stores. Init subscribes to the
 * billing events and starts both connections; a successful connection or product load sets the
 * ready flag. Purchase sets a processing lock that blocks further purchases until a handler clears
 * it or Update's 10-second timeout expires. A successful Android purchase notifies the callback,
 * sends the receipt for a server check, and then consumes the item, and the consumption result is
 * reported as well. ApplePurchaseReply maps a server verdict onto the same callback.
 */
using UnityEngine;


public class ServiceInApp : Service<ServiceInApp>
{
	//=============================
	// STUFF
	//=============================
	
    static bool         _isInited   = false;
	static bool         processing  = false;
    static float        timeout     = 0;

    /// <summary>
    /// Handlers call this without a null check, so Init must run before any billing event arrives.
    /// </summary>
    static INTRASERVICE.MyCallBack_InApp delegateFunction = null;


    //============================= 
    // LOC
    //============================= 
    public bool IsProcessing()
    {
        return processing;
    }

	public bool IsReady()
	{
		return _isInited;
	}
	
    //====================================================
    // BUY/CONSUME methods
    //====================================================    
    public void Purchase(string id)
    { 
        // A call made while processing returns silently, so a double tap starts only one purchase.
        if ( processing ) { return; }

        Debug.Log( "* * * (InAPp) 'Purchase' trying to Buy A ..." );
        AndroidInAppPurchaseManager.Instance.Purchase( id );
        processing = true;
        // Example: a purchase started at Time.time 42 is unlocked by Update after time 52 unless a
        // handler clears processing first.
        timeout = ( Time.time + 10 );
        Debug.Log( "* * * (InAPp) 'Purchase' trying to Buy B ..." );
    }
	
	public void Redeem()
	{	
		INTRASERVICE.Ajax_StoreRedeem();
	}
	
	static void Consume( string SKU )
	{
		Debug.Log( "> > > (InApp) 'Consume' Consuming Purchase: " + SKU );
		AndroidInAppPurchaseManager.Instance.Consume( SKU );
	}
    //===================================================
    // GET PRODUCT INFO
    //===================================================  
    public CTE.STORE_DETAILS GetItemInfo(string id)
    {
        CTE.STORE_DETAILS    details = new CTE.STORE_DETAILS();

        // The none item returns empty details without asking the manager. An id the manager does
        // not know also returns empty details.
        if ( id == KEY.InAPP_ITEM.none.ToString() )
        {
            return details; 
        }

        UM_InAppProduct     product = SA_Singleton<UM_InAppPurchaseManager>.Instance.GetProductById( id );

        if ( product != null )
        {
            details.descr       = product.Description;
            details.currency    = product.CurrencyCode;
            details.price       = product.ActualPrice;
        }
        return details;
    }

	void Update()
	{
		if(processing && Time.time > timeout)
		{
			processing = false;
		}		
	}

    //////////////////////////////////////////////////////////////////
    //// EVENTS
    //////////////////////////////////////////////////////////////////

    public void Init(INTRASERVICE.MyCallBack_InApp _delegateFunction)
    {
        // Call this once: each call adds another subscription to every event listed below.
        delegateFunction = _delegateFunction;
   
        AndroidInAppPurchaseManager.ActionBillingSetupFinished      += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductPurchased          += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed           += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished   += OnRetrieveProductsFinised;
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction      += OnBillingConnectFinishedAction;

        AndroidInAppPurchaseManager.Instance.LoadStore();
        SA_Singleton<UM_InAppPurchaseManager>.Instance.Connect();

        Debug.Log( "* * * (InApp) 'Init' been Initialized ..." );
    }

    static void OnBillingConnected(BillingResult result) 
    {
        if ( result.isSuccess ) 
        {
            _isInited = true;
            // Product details are requested only after billing connects, and
            // OnRetrieveProductsFinised handles the answer.
            AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
            
            Debug.Log( "> > > (InApp) 'OnBillingConnected' Connection OK: " + result.response.ToString() + " " + result.message );
        } 
        else 
        {
            Debug.LogError( "# > > (InApp) 'OnBillingConnected' Connection ERROR: " + result.response.ToString() + " " + result.message );
        }
    }

    static void OnRetrieveProductsFinised(BillingResult result) 
    {
        processing = false;
		// The handler removes itself, so only the first product-load result is processed.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;  
	
        if ( result.isSuccess ) 
        {
			_isInited = true;
            
			Debug.Log( "> > > (InApp) 'OnRetrieveProductsFinised' SUCESS, Billing init complete inventory contains: " + AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Count + " products");
			
			foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.Instance.Inventory.Products) {
				Debug.Log( "> > > (InApp) Item: " + p.Title + " -> " + p.OriginalJson);
			}
		} 
        else 
        {
			Debug.LogError("# > > (InApp) 'OnRetrieveProductsFinised' ERROR: " + result.response.ToString() + " " + result.message);
		}
	}

    static void OnProductPurchased(BillingResult result) 
    {
        if ( result.isSuccess ) 
        {
            // Consume runs last, after the callback and the receipt upload.
            delegateFunction(CTE.InAPP_CODE.PURCHASE_OK, result.purchase.SKU);
            INTRASERVICE.Ajax_SendAppleRecpCheck(result.purchase.SKU
                                               , result.purchase.signature
                                               , result.purchase.originalJson);

            Debug.Log( "> > > (InApp) 'OnProductPurchased' Purchased OK: " + result.response.ToString() + " " + result.message);
            Debug.Log( "> > > (InApp) Json:  " + result.purchase.originalJson);
            Debug.Log( "> > > (InApp) signature: " + result.purchase.signature);
            
            Consume( result.purchase.SKU );
        } 
        else 
        {
			delegateFunction(CTE.InAPP_CODE.PURCHASE_ERROR, result.purchase.SKU);
            Debug.LogError( "# > > (InApp) 'OnProductPurchased' Product Purchase FAILED: " + result.response.ToString() + " " + result.message);
        }
    }

     static void OnProductConsumed(BillingResult result) 
     {
         if ( result.isSuccess ) 
         {
             delegateFunction(CTE.InAPP_CODE.PURCHASE_CONSUMED, result.purchase.SKU);
             Debug.Log( "> > > (InApp) 'OnProductConsumed' Consume OK: " + result.response.ToString() + " " + result.message);
         } 
         else 
         {
             Debug.LogError( "# > > (InApp) 'OnProductConsumed' Product Consume FAILED: " + result.response.ToString() + " " + result.message);
         }
     }

    //============================= 
    // PRIVATE EVENTS 
    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // One-shot handler: it detaches before checking the result, so later connection results
        // are ignored.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;

        if ( result.isSuccess )
        {
            _isInited = true;
            // INFO_RECEIVED carries an empty SKU and only signals a successful connection.
            delegateFunction(CTE.InAPP_CODE.INFO_RECEIVED, string.Empty);
            Debug.Log("> > > (InApp) 'OnBillingConnectFinishedAction' Connected OK");
        }
        else
        {
            Debug.Log("> > > (InApp) 'OnBillingConnectFinishedAction' FAILED to connect");
        }
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        processing = false;

        if ( result.isSuccess )
        {
            _isInited = true;
            Debug.Log( "> > > (InApp) 'OnPurchaseFlowFinishedAction' received Event OK: " + result.product.ToString() );           
            // The iOS receipt is sent in the signature argument with an empty JSON field, and no
            // callback is made on this path.
            INTRASERVICE.Ajax_SendAppleRecpCheck( result.product.id, result.IOS_PurchaseInfo.Receipt, string.Empty );
        }
        else
        {
            Debug.Log("> > > (InApp) 'OnPurchaseFlowFinishedAction' received Event ERROR: " + result.product.ToString());
            delegateFunction(CTE.InAPP_CODE.PURCHASE_ERROR, result.product.id);
        }
    }

    /// <summary>
    /// PURCHASE_OK passes through unchanged, DENIED and ERROR both become PURCHASE_ERROR, and any
    /// other code is ignored.
    /// </summary>
    public void ApplePurchaseReply(string product_id, CTE.InAPP_CODE sts)
    {
        switch ( sts )
        {
          case CTE.InAPP_CODE.PURCHASE_OK:
              delegateFunction(CTE.InAPP_CODE.PURCHASE_OK, product_id);
              break;

          case CTE.InAPP_CODE.PURCHASE_DENIED:
              delegateFunction(CTE.InAPP_CODE.PURCHASE_ERROR, product_id);
              break;

          case CTE.InAPP_CODE.PURCHASE_ERROR:
              delegateFunction(CTE.InAPP_CODE.PURCHASE_ERROR, product_id);
              break;
        }
    }
}
