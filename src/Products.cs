/*
 * Loads upgrade products from the game's "Products" settings block and drives a three-slot upgrade
 * menu for the current vehicle. When GameEngine raises GameEngineReady, StartAfterGameEngine
 * parses each comma-separated row into the static ProductList, seeding active and selected flags
 * into PlayerPrefs on first run and reading them back after that. SetCurrentProducts picks the
 * products whose names contain CurrentProductMenuItem followed by the vehicle name, fills
 * CurrentProducts and updates each slot's labels and colour. SelectItem buys or selects a slot,
 * saves the choice, shakes the vehicle and rebuilds it when the shake ends. CurrentProductMenu and
 * CurrentProductMenuItem must be set before SetCurrentProducts or SelectItem is called.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

public class Products : MonoBehaviour {
	/// <summary>
	/// Every parsed product for all vehicles and types, in settings order; CurrentProducts holds
	/// references into it, so flag changes made through either are shared.
	/// </summary>
	public static List<Product> ProductList = new List<Product>();
	public static Product[] CurrentProducts;
	static GameObject ThisGameObject;
	
	public static GameObject CurrentProductMenu;
	public static string CurrentProductMenuItem;
	
	#region Singleton-y bits #1
	private static Products instance;
	public static Products Instance {
		get {
			if (instance == null) {
				// Fetched lazily from ThisGameObject, which is set only once Start or
				// StartAfterGameEngine has run.
				instance = ThisGameObject.GetComponent<Products>();
			}
			return instance;
		}
	}
	#endregion
	
	void Start () {
		ThisGameObject = this.gameObject;
	}
	void Awake () {
		// Parsing waits for GameEngine's ready event instead of running here; the Status string
		// passed to the handler is not used.
		GameEngine.GameEngineReady += StartAfterGameEngine;
	}
	
	public void StartAfterGameEngine(string Status) {
		ThisGameObject = this.gameObject;
		string ProductsBlock = GameEngine.GetSettingBlock("Products");
		string[] SplitInput = Regex.Split(ProductsBlock,"\n");
		foreach (string Row in SplitInput) {
			Product TempProduct = Product.CreateProduct();
			// Columns by index: 0 name, 1 initial active flag, 2 integer price, 3
			// invariant-culture float value, 4 forced active flag, 5 initial selected flag.
			// Example row "Front SpringTruck,1,0,2.5,1,1" gives Price 0 and Value 2.5.
			string[] RowSplit = Regex.Split(Row, ",");
			TempProduct.Name = RowSplit[0];
			TempProduct.Price = int.Parse(RowSplit[2]);
			TempProduct.Value = float.Parse(RowSplit[3], CultureInfo.InvariantCulture);
			Products.ProductList.Add(TempProduct);
			
			// On first run only, columns 1 and 5 are copied into the PlayerPrefs keys
			// "Product<Name>Active" and "Product<Name>Selected".
			if (PlayerPrefs.GetInt("ProductsSetUp") != 1) {
				if (RowSplit[1] == "1") {
					TempProduct.Active = true;
					PlayerPrefs.SetInt("Product" + TempProduct.Name + "Active", 1);
				} else {
					PlayerPrefs.SetInt("Product" + TempProduct.Name + "Active", 0);
				}
				if (RowSplit[5] == "1") {
					TempProduct.Selected = true;
					PlayerPrefs.SetInt("Product" + TempProduct.Name + "Selected", 1);
				} else {
					PlayerPrefs.SetInt("Product" + TempProduct.Name + "Selected", 0);
				}
			}
			
			// Flags are then always read from PlayerPrefs, so purchases and selections saved on
			// later runs win over the file's defaults.
			if (PlayerPrefs.GetInt("Product" + TempProduct.Name + "Selected") == 1) {
				TempProduct.Selected = true;
			} else {
				TempProduct.Selected = false;
			}
			if (PlayerPrefs.GetInt("Product" + TempProduct.Name + "Active") == 1) {
				TempProduct.Active = true;
			} else {
				TempProduct.Active = false;
			}
				
			// When the "Force Active Products" setting is "yes", column 4 overrides Active for
			// this session; nothing is written to PlayerPrefs.
			if (GameEngine.GetSettingBlock("Force Active Products") == "yes") {
				if (RowSplit[4] == "1") {
					TempProduct.Active = true;
				} else {
					TempProduct.Active = false;
				}
			}
		}
			// Marked after the loop, so every row is seeded during the first pass.
			if (PlayerPrefs.GetInt("ProductsSetUp") != 1) {
				PlayerPrefs.SetInt("ProductsSetUp", 1);
			}
	}
	
	public static void SetValue(int ButtonID, string NewValue, string ValueToSet) {
		SpriteText ThisButton = GetMenuLabel(CurrentProductMenu, ButtonID, ValueToSet);
		ThisButton.Text = NewValue;
	}
	public static void SetColor(int ButtonID, Color NewColor) {
		UIButton ThisButton = GetMenuButton(CurrentProductMenu, ButtonID);
		ThisButton.SetColor(NewColor);
	}
	
	/// <summary>
	/// Item is a 1-based slot number matching the "ItemN" menu children and is used as index Item -
	/// 1 into CurrentProducts.
	/// </summary>
	public static void SelectItem(int Item) {
		// Hidden on every attempt and shown again only when a purchase fails.
		Menu.HideGetMoreButton();
		if (CurrentProducts[Item - 1].Active) {
			if (!CurrentProducts[Item - 1].Selected) {
				// Only one product in the group stays selected: all three slots are cleared in
				// memory and in PlayerPrefs before the chosen one is set.
				for (int i = 0; i <= 2; i++) {
					CurrentProducts[i].Selected = false;
					PlayerPrefs.SetInt ("Product" + CurrentProducts[i].Name + "Selected", 0);
				}
				CurrentProducts[Item - 1].Selected = true;
				PlayerPrefs.SetInt("Product" + CurrentProducts[Item - 1].Name + "Selected", 1);
				
				GameEngine.PlaySoundPitch("Workshop");
				// The shake lasts 3 seconds, after which iTween calls InstantiateVehicle on this
				// object to rebuild the vehicle with the new part.
				iTween.ShakePosition(Vehicles.CurrentVehicleGO, iTween.Hash("amount", new Vector3(0.015f, 0.015f, 0.015f), "time", 3f, "islocal", true, "oncomplete", "InstantiateVehicle", "onCompleteTarget", ThisGameObject));
				if (CurrentProductMenuItem == "Engine") {
					Vehicles.ChangeEngine(Item);
				} else if (CurrentProductMenuItem == "Transmission") {
					Vehicles.ChangeTransmission(Item);
				} else {
					// Tuning types save the product's Value under "Vehicle<VehicleName><type>";
					// the "Suspension" type is stored as "Suspension Distance".
					string ItemName = GetProductTypeFromName(CurrentProducts[Item - 1].Name);
					if (ItemName == "Front Spring") {
						PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Front Spring", CurrentProducts[Item - 1].Value);
					} if (ItemName == "Front Damper"){
						PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Front Damper", CurrentProducts[Item - 1].Value);
					} if (ItemName == "Rear Spring") {
						PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Rear Spring", CurrentProducts[Item - 1].Value);
					} if (ItemName == "Rear Damper") {
						PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Rear Damper", CurrentProducts[Item - 1].Value);
					} if (ItemName == "Front Wheel Radius") {
						PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Front Wheel Radius", CurrentProducts[Item - 1].Value);
					} if (ItemName == "Rear Wheel Radius") {
						PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Rear Wheel Radius", CurrentProducts[Item - 1].Value);
					} if (ItemName == "Suspension") {
						PlayerPrefs.SetFloat("Vehicle" + Vehicles.CurrentVehicle.VehicleName + "Suspension Distance", CurrentProducts[Item - 1].Value);
					}
				}
			}
		} else {
			// An inactive slot is a purchase: on success it is marked active, saved and passed
			// back through SelectItem so it is selected at once; the return skips a second refresh
			// because that call already ran SetCurrentProducts.
			if (Coins.Purchase(CurrentProducts[Item - 1].Price)) {
				CurrentProducts[Item - 1].Active = true;
				PlayerPrefs.SetInt("Product" + CurrentProducts[Item - 1].Name + "Active", 1);
				SelectItem(Item);
				return;
			} else {
				// A failed purchase plays the alarm, shakes the coins and shows the get-more
				// button, changing no flags.
				GameEngine.PlaySound("CarAlarm");
				Coins.ShakeCoins();
				Menu.ShowGetMoreButton();
			}
		}
		// Redraws slot labels and colours to match the new flags.
		SetCurrentProducts();
	}
	
	/// <summary>
	/// Target of the shake's oncomplete callback: rebuilds the vehicle and starts the menu's
	/// delayed lock on the new GameObject.
	/// </summary>
	void InstantiateVehicle() {
		Vehicles.InstantiateVehicle();
		StartCoroutine(Menu.Instance.LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
	}
	
	/// <summary>
	/// Returns the part of Name before the vehicle name, e.g. "Front SpringTruck" with vehicle
	/// "Truck" gives "Front Spring".
	/// </summary>
	static string GetProductTypeFromName(string Name) {
		int Length = Name.IndexOf(Vehicles.CurrentVehicle.VehicleName);
		return Name.Substring(0, Length);
	}
	
	public static void SetCurrentProducts() {
		CurrentProducts = new Product[3];
		int j = 0;
		float CurrentValue = 0;
		foreach (Product TheProduct in ProductList) {
			// Slots are filled in ProductList order from names containing the menu item followed
			// by the vehicle name.
			if (TheProduct.Name.Contains(CurrentProductMenuItem + Vehicles.CurrentVehicle.VehicleName)) {
				CurrentProducts[j] = TheProduct;
				// The selected slot gets a pale yellow tint and "Current", and its Value becomes
				// the baseline for descriptions; other slots are white and show "Available" if
				// active, otherwise their T-Bucks price.
				if (CurrentProducts[j].Selected) {
					SetColor(j + 1, new Color(1f, 0.921f, 0.654f));
					SetValue(j + 1, "Current", "Select");
					CurrentValue = CurrentProducts[j].Value;
				} else {
					SetColor(j + 1, Color.white);
					if (CurrentProducts[j].Active) {
						SetValue(j + 1, "Available", "Select");
					} else {
						SetValue(j + 1, "T-Bucks:" + CurrentProducts[j].Price, "Select");
					}
				}
				j++;
			}
		}
		// Tuning menus compare each slot to the selected value: with 2.5 selected, a slot holding
		// 3 reads "Adjust the vehicle's Front Spring from 2.5 to 3". With no slot selected the
		// baseline stays 0.
		if (CurrentProductMenuItem != "Engine" && CurrentProductMenuItem != "Transmission") {
			for (int i = 0; i <= 2; i++) {
				if (CurrentValue != CurrentProducts[i].Value) {
					SetValue(i + 1, "Adjust the vehicle's " + CurrentProductMenuItem + 
						" from " + CurrentValue + " to " + CurrentProducts[i].Value, "Description");
				} else {
					SetValue(i + 1, "The vehicle's " + CurrentProductMenuItem + 
						" is currently at a value of " + CurrentValue, "Description");
				}
			}
		}
	}
	
	static SpriteText GetMenuLabel(GameObject TheUpgradeMenu, int ButtonIndex, string LabelName) {
		// Looks up "Item<index>/<LabelName>", e.g. "Item2/Select", under the menu and returns its
		// SpriteText.
		Transform ThisButton = TheUpgradeMenu.transform.Find("Item" + ButtonIndex);
		Transform ThisLabel = ThisButton.transform.Find(LabelName);
		return ThisLabel.GetComponent<SpriteText>();
	}
	static UIButton GetMenuButton (GameObject TheUpgradeMenu, int ButtonIndex) {
		// The slot's colour is applied to its "Background" child.
		Transform ThisButton = TheUpgradeMenu.transform.Find("Item" + ButtonIndex);
		Transform ThisMenuButton = ThisButton.transform.Find("Background");
		return ThisMenuButton.GetComponent<UIButton>();
	}
}
