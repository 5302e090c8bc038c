using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Glue between the Menu's Get More button and the store: it asks the store about the product ids
/// in the settings block named by ProductIdentifierString, hands the answer on to whoever displays
/// products, and turns the store's purchase answer into AndroidProductPurchased.
/// </summary>
public class StoreKitGUIManager : MonoBehaviour {
	public static event Action<List<GoogleSkuInfo>, string> AndroidDisplayProducts;
	public static event Action<string> AndroidProductPurchased;
	
	public static bool ShouldSimulateInEditor = false;
	public static bool TransactionInProgress = false;
	public static bool productsVisible = false;
	
	public string ProductIdentifierString = "Android Product Identifiers";
	
	void OnEnable() {
		GoogleIAB.queryInventorySucceededEvent += QueryInventorySucceeded;
		GoogleIAB.purchaseAnsweredEvent += AndroidPurchaseSuccessful;
	}
	
	void OnDisable() {
		GoogleIAB.queryInventorySucceededEvent -= QueryInventorySucceeded;
		GoogleIAB.purchaseAnsweredEvent -= AndroidPurchaseSuccessful;
	}
	
	// Get More: hides the menu and asks the store about our products
	void ShowProducts() {
		Menu.Hide();
		productsVisible = true;
		GoogleIAB.queryInventory(Regex.Split(GameEngine.GetSettingBlock(ProductIdentifierString), "\n"));
	}
	
	void QueryInventorySucceeded(List<GoogleSkuInfo> Skus) {
		if (AndroidDisplayProducts != null)
			AndroidDisplayProducts(Skus, ProductIdentifierString);
	}
	
	/// <summary>
	/// A paid purchase is handed on with its product id; an unpaid one only ends the transaction.
	/// </summary>
	public static void AndroidPurchaseSuccessful(GooglePurchase Purchase) {
		TransactionInProgress = false;
		if (Purchase.purchaseState == GooglePurchase.GooglePurchaseState.purchased && AndroidProductPurchased != null)
			AndroidProductPurchased(Purchase.productId);
	}
}
