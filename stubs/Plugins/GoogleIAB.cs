// Stand-in for Google's in-app billing plug-in. A product query is answered with one item per asked
// id; every purchase is answered unpaid, unless a test's own call sets AnswerPaid.
using System;
using System.Collections.Generic;

public class GoogleSkuInfo
{
	public string productId, title, description, price;
}

public class GooglePurchase
{
	public enum GooglePurchaseState { purchased, canceled }
	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleIAB
{
	/// <summary>Only a test sets this; the store otherwise answers every purchase unpaid.</summary>
	public static bool AnswerPaid;

	public static event Action<List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseAnsweredEvent;

	/// <summary>The store knows each product by its id; its title is the id's last part.</summary>
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
			found.Add(new GoogleSkuInfo { productId = sku, title = sku.Substring(sku.LastIndexOf('.') + 1), description = sku, price = "n/a" });
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(found);
	}

	public static void purchaseProduct(string sku)
	{
		Console.WriteLine("[store] purchase of " + sku + (AnswerPaid ? " paid" : " unpaid"));
		GooglePurchase answer = new GooglePurchase { productId = sku, purchaseState = AnswerPaid ? GooglePurchase.GooglePurchaseState.purchased : GooglePurchase.GooglePurchaseState.canceled };
		if (purchaseAnsweredEvent != null) purchaseAnsweredEvent(answer);
	}
}
