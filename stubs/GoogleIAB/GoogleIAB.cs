// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo):
// answers unpaid, so every purchase fails, unless a test's own call makes it pay. Answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased }

	public string productId { get; set; }
	public string orderId { get; set; }
	public GooglePurchaseState purchaseState { get; set; }
	public long purchaseTime { get; set; }

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", purchaseState: " + purchaseState + ", purchaseTime: " + purchaseTime;
	}
}

public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
	public string title { get; set; }

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price;
	}
}

// purchaseCompleteAwaitingVerificationEvent exists for the listeners; the stand-in never raises it.
#pragma warning disable 0067
public static class GoogleIABManager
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
#pragma warning restore 0067

	// Each event is raised on the next frame, to whoever listens then.
	internal static void BillingSupported() { EngineHost.Later(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }
	internal static void BillingNotSupported(string error) { EngineHost.Later(() => { if (billingNotSupportedEvent != null) billingNotSupportedEvent(error); }); }
	internal static void QueryInventorySucceeded(List<GooglePurchase> compras, List<GoogleSkuInfo> skus) { EngineHost.Later(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(compras, skus); }); }
	internal static void QueryInventoryFailed(string error) { EngineHost.Later(() => { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }); }
	internal static void PurchaseSucceeded(GooglePurchase compra) { EngineHost.Later(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(compra); }); }
	internal static void PurchaseFailed(string error) { EngineHost.Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }); }
	internal static void ConsumePurchaseSucceeded(GooglePurchase compra) { EngineHost.Later(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(compra); }); }
	internal static void ConsumePurchaseFailed(string error) { EngineHost.Later(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }); }
}

public static class GoogleIAB
{
	static bool iniciado;
	static bool pagar;
	static int numeroOrden;
	static readonly List<GooglePurchase> compradas = new List<GooglePurchase>();

	/// <summary>
	/// For a test only (the host never calls it): true makes purchases succeed as if paid, false goes
	/// back to answering unpaid.
	/// </summary>
	public static void PagarParaPrueba(bool pagarCompras)
	{
		pagar = pagarCompras;
		Debug.Log("GoogleIAB: purchases are now " + (pagar ? "paid (test)" : "unpaid"));
	}

	/// <summary>For tests: unpaid again, not started, nothing owned.</summary>
	public static void Reiniciar()
	{
		iniciado = false;
		pagar = false;
		compradas.Clear();
	}

	public static void init(string publicKey)
	{
		if (string.IsNullOrEmpty(publicKey))
		{
			Debug.Log("GoogleIAB: init without a public key, billing not supported");
			GoogleIABManager.BillingNotSupported("no public key");
			return;
		}
		iniciado = true;
		Debug.Log("GoogleIAB: billing started");
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		if (!iniciado)
		{
			GoogleIABManager.QueryInventoryFailed("billing not started");
			return;
		}
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		if (skus != null)
			foreach (string sku in skus)
				infos.Add(new GoogleSkuInfo { productId = sku, title = sku, price = string.Empty });
		List<GooglePurchase> propias = new List<GooglePurchase>(compradas);
		Debug.Log("GoogleIAB: inventory queried, " + propias.Count + " owned");
		GoogleIABManager.QueryInventorySucceeded(propias, infos);
	}

	public static void purchaseProduct(string sku)
	{
		if (!iniciado)
		{
			GoogleIABManager.PurchaseFailed("billing not started");
			return;
		}
		if (!pagar)
		{
			Debug.Log("GoogleIAB: purchase of " + sku + " not paid");
			GoogleIABManager.PurchaseFailed("Unable to buy item " + sku + ": not paid");
			return;
		}
		if (compradas.Exists(c => c.productId == sku))
		{
			Debug.Log("GoogleIAB: " + sku + " is already owned");
			GoogleIABManager.PurchaseFailed("Unable to buy item " + sku + ": item already owned");
			return;
		}
		numeroOrden++;
		// The order id is a local counter and the time is the local clock, whereas Google Play
		// issues order ids from its own servers.
		GooglePurchase compra = new GooglePurchase {
			productId = sku,
			orderId = "test-order-" + numeroOrden,
			purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
			purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
		};
		compradas.Add(compra);
		Debug.Log("GoogleIAB: " + sku + " bought (test payment), order " + compra.orderId);
		GoogleIABManager.PurchaseSucceeded(compra);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase compra = compradas.Find(c => c.productId == sku);
		if (compra == null)
		{
			Debug.Log("GoogleIAB: " + sku + " not owned, nothing consumed");
			GoogleIABManager.ConsumePurchaseFailed("Unable to consume " + sku + ": item not owned");
			return;
		}
		compradas.Remove(compra);
		Debug.Log("GoogleIAB: " + sku + " consumed");
		GoogleIABManager.ConsumePurchaseSucceeded(compra);
	}
}
