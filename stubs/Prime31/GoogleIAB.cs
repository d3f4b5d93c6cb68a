// Stands in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo, Utils).
// No payment can be made here: it answers unpaid. Its answers arrive as GoogleIABManager events on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		static List<Action> pending = new List<Action> ();
		// Purchases delivered by a test and not consumed yet.
		static List<GooglePurchase> owned = new List<GooglePurchase> ();
		static int orders;

		/// <summary>
		/// publicKey is ignored, and billing is always reported supported; the Google Play plug-in
		/// checks the device's billing service and can raise billingNotSupportedEvent.
		/// </summary>
		public static void init (string publicKey)
		{
			Later (GoogleIABManager.BillingSupported);
		}

		// Finds the owned purchases among skus; none unless a test delivered one.
		public static void queryInventory (string[] skus)
		{
			List<GooglePurchase> purchases = owned.FindAll (p => Array.IndexOf (skus, p.productId) >= 0);
			// The sku details list is always empty here, while the plug-in returns details for the
			// queried skus.
			Later (() => GoogleIABManager.QueryInventorySucceeded (purchases, new List<GoogleSkuInfo> ()));
		}

		/// <summary>
		/// This always fails without opening a purchase flow, unlike the plug-in, which shows
		/// Google Play's purchase dialog.
		/// </summary>
		public static void purchaseProduct (string sku)
		{
			string error = owned.Exists (p => p.productId == sku) ? "Item Already Owned: " + sku : "Purchase not paid: no payment service here (" + sku + ")";
			Later (() => GoogleIABManager.PurchaseFailed (error));
		}

		public static void consumeProduct (string sku)
		{
			// Consuming an sku that is not owned still succeeds here with a blank purchase, while
			// the plug-in reports it through consumePurchaseFailedEvent.
			GooglePurchase purchase = owned.Find (p => p.productId == sku) ?? new GooglePurchase (sku, "", "", "");
			owned.Remove (purchase);
			Later (() => GoogleIABManager.ConsumePurchaseSucceeded (purchase));
		}

		// For tests only: delivers a paid purchase of sku that awaits the game's verification; it stays
		// owned until consumed.
		public static GooglePurchase TestDeliverPurchase (string sku)
		{
			string orderId = "TEST." + (++orders);
			string json = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () + ",\"purchaseState\":0,\"purchaseToken\":\"token." + orders + "\"}";
			GooglePurchase purchase = new GooglePurchase (sku, orderId, json, "test-signature-" + orders);
			owned.Add (purchase);
			Later (() => GoogleIABManager.PurchaseSucceeded (purchase));
			return purchase;
		}

		static void Later (Action answer)
		{
			pending.Add (answer);
			Host.OnFrame -= Deliver;
			Host.OnFrame += Deliver;
		}

		static void Deliver ()
		{
			Action[] answers = pending.ToArray ();
			pending.Clear ();
			Host.OnFrame -= Deliver;
			foreach (Action answer in answers)
				answer ();
		}
	}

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

		internal static void BillingSupported () { billingSupportedEvent?.Invoke (); }
		internal static void QueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke (purchases, skus); }
		internal static void PurchaseFailed (string error) { purchaseFailedEvent?.Invoke (error); }
		internal static void ConsumePurchaseSucceeded (GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke (purchase); }

		internal static void PurchaseSucceeded (GooglePurchase purchase)
		{
			purchaseCompleteAwaitingVerificationEvent?.Invoke (purchase.originalJson, purchase.signature);
			purchaseSucceededEvent?.Invoke (purchase);
		}
	}

	public class GooglePurchase
	{
		public string productId { get; private set; }
		public string orderId { get; private set; }
		public string originalJson { get; private set; }
		public string signature { get; private set; }

		public GooglePurchase (string productId, string orderId, string originalJson, string signature)
		{
			this.productId = productId;
			this.orderId = orderId;
			this.originalJson = originalJson;
			this.signature = signature;
		}

		public override string ToString ()
		{
			return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId;
		}
	}

	public class GoogleSkuInfo
	{
	}

	public static class Utils
	{
		public static void logObject (object obj)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if (list == null) {
				Debug.Log (obj);
				return;
			}
			List<string> items = new List<string> ();
			foreach (object item in list)
				items.Add (item == null ? "null" : item.ToString ());
			Debug.Log ("[" + string.Join (", ", items) + "]");
		}
	}
}

namespace P31RestKit
{
	// The plug-ins' REST helper namespace: the game's files import it but use none of it.
	public static class RestKit
	{
	}
}
