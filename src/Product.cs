/*
 * Plain data for one upgrade: its name, numeric value, price, and active and selected flags.
 */
using UnityEngine;

public class Product {
	public string Name;
	public float Value;
	public int Price;
	public bool Active;
	public bool Selected;
	
	public static Product CreateProduct() {
		return new Product();
	}
}
