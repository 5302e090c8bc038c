/*
 * Holds one store product's details and shows them on optional text labels.
 */
using UnityEngine;

public class ProductToDisplay : MonoBehaviour {
	
	// product label
	public SpriteText titleText;
	public SpriteText descriptionText;
	public SpriteText priceText;
	public SpriteText currencySymbolText;

	public string productIdentifier;

	public string title;
	public string description;
	public string price;
	public string currencySymbol;

	public float Height = 1;

	/// <summary>
	/// Copies the id, title, description and price from the SKU; each label is updated only if
	/// assigned, while the string fields are always filled.
	/// </summary>
	public void SetValues(GoogleSkuInfo theProduct) {
		productIdentifier = theProduct.productId;
		
		if (titleText)
			titleText.Text = theProduct.title;
		title = theProduct.title;
		if (descriptionText)
			descriptionText.Text = theProduct.description;
		description = theProduct.description;
		if (priceText)
			priceText.Text = theProduct.price;
		price = theProduct.price;
	}
}
