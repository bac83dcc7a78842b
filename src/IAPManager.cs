/*
 * Runs Google Play in-app billing for two coin packs, a combo pack and a test product. Start
 * initializes billing. When billing reports support, Query asks for the inventory of the known
 * SKUs, and every owned one in Purchased state is consumed. Goods are granted through adminItems
 * only after a consume succeeds, and ConfirmacionCompra then plays a sound, shows an alert and
 * removes ads. A finished purchase just runs Query again, so every grant takes the same
 * inventory-then-consume path, which also picks up purchases left unconsumed from an earlier
 * session.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour
{
    public AdministradorItems adminItems;
    public VentanaAlerta ventanaAlerta;
    public AudioClip sndCompra;
    public Publicidad publicidad;

    #region Setup
    //* Android.
    private string pack1000monedas = "com.altalia.pack100monedas";
    private string pack2500monedas = "com.altalia.pack250monedas";
    private string iap3 = "com.altalia.iap3";
    #endregion

    #region Monobehaviour
    /// <summary>
    /// OnEnable runs before Start, so the billing handlers are already attached when init later
    /// raises billingSupportedEvent.
    /// </summary>
    void Start()
    {
        //* Call the relevant initialization method on the relevant purchasing class.
        //* You must do this before making any billing calls.
        string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        GoogleIAB.init(publicKey);
        // This only logs an error, and startup continues either way.
        if(adminItems == null || ventanaAlerta == null)
        Debug.LogError("No se puede iniciar sin referenciar el adminItems  ");
    }

    private void billingSupportedEvent()

    {
        Debug.Log("billingSupportedEvent");
        Query();
    }
   private void Query()
    {
        // The query covers the three store products plus the test SKU, the same four IDs that
        // queryInventorySucceededEvent will consume.
        var skus = new string[] { pack1000monedas, pack2500monedas, iap3, "android.test.purchased" };
        GoogleIAB.queryInventory(skus);
    }

    void Update()
    {

    }

    // Android

    public void ComprarPrueba()
    {
        GoogleIAB.purchaseProduct("android.test.purchased");
    }
    public void ComprarPackMonedas100()
    {
        GoogleIAB.purchaseProduct(pack1000monedas);
    }

    public void ComprarPackMonedas250()
    {
        GoogleIAB.purchaseProduct(pack2500monedas);
    }
    public void btnComprasIAP3()
    {
        GoogleIAB.purchaseProduct(iap3);
    }
    #endregion

    #region Android

    /// <summary>
    /// The handlers are attached here and detached in OnDisable, so a disabled manager gets no
    /// billing callbacks and leaves nothing attached to the static events.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
   
    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }


    /// <summary>
    /// A purchase is consumed only if its SKU is one of the four known IDs and its state is
    /// Purchased; any other product or state is left alone. For these consumables, the consume is
    /// what lets the product be bought again, and it is what triggers the grant in
    /// consumePurchaseSucceededEvent.
    /// </summary>
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        foreach (GooglePurchase purchase in purchases)
        {
           
            if ((purchase.productId == iap3 || purchase.productId == pack1000monedas
                || purchase.productId == pack2500monedas || purchase.productId== "android.test.purchased") && purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
            {
                GoogleIAB.consumeProduct(purchase.productId);
            }
            
        }
    }
    

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}


	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}


	/// <summary>
	/// Nothing is granted here. The new query finds the purchase and consumes it, and the consume
	/// callback gives the goods.
	/// </summary>
	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
        Debug.Log(" Se realizo un pago  "); 
        Query();

    }

	private void purchaseFailedEvent(string error)
	{
		Debug.Log("purchaseFailedEvent: " + error);
	}

    /// <summary>
    /// Each consumed SKU maps to its grant: 1000 or 2500 coins for the packs, ComproCombo3 for
    /// iap3, and 50 coins for the test SKU. The confirmation runs for every consumed SKU, whether
    /// or not it matched one of these.
    /// </summary>
    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        if (purchase.productId == pack1000monedas)
        {
            adminItems.ComproMonedas(1000,purchase.productId);
        }
        if (purchase.productId == pack2500monedas)
        {
            adminItems.ComproMonedas(2500, purchase.productId);
            
        }
        if (purchase.productId == iap3)
        {
            adminItems.ComproCombo3();
        }
        if (purchase.productId == "android.test.purchased")
        {
            adminItems.ComproMonedas(50, purchase.productId);

        }
        ConfirmacionCompra(purchase.productId);
    }

    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
    #endregion
    /// <summary>
    /// The legacy audio property needs an AudioSource on this GameObject. The message defaults to
    /// the 1000-coin text and changes only for the 2500 pack and iap3, so any other ID shows the
    /// default. Every confirmation also calls QuitarPublicidadJuego.
    /// </summary>
    public void ConfirmacionCompra(string productID) 
    {
        audio.PlayOneShot(sndCompra);
        string mensaje = "You have buy 1000 coins";
        if (productID == pack2500monedas)
            mensaje = "You have buy 2500 coins";
        if (productID == iap3)
            mensaje = "You have buy the combo pack.";
        
        ventanaAlerta.Init("Successful purchase", mensaje, false, gameObject, null, "Cancel");
        publicidad.QuitarPublicidadJuego();
    }
}
