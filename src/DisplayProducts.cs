using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class DisplayProducts : MonoBehaviour
{	
	//singleton instance
	private static GameObject ThisGameObject;
	/// <summary>
	/// ThisGameObject is set in Start, not Awake, so Instance throws if used before Start has run.
	/// </summary>
	private static DisplayProducts instance;
	
	public static DisplayProducts Instance
	{
	    get 
		{
	        if (instance == null)
	        {
				instance = ThisGameObject.GetComponent<DisplayProducts>();
			}
			return instance;
	    }
	}
	
	//public variables
	public GameObject	productoDisplayGO;
	public GameObject	productoDisplayGOAndroid;
	public GameObject	CancelButtonGO;
	public UIButton		ShowProductsButton;
	public float		spacing = .5f;
	public float		FlyInHeight = 5f;
	
    //private variables
    private List<GameObject> AllButtons;
	private static bool SimulateInEditor = false; //setting for simulating buy events in the editor during development
		
	/// <summary>
	/// Handlers attach only while enabled; OnDisable removes them so the static events stop
	/// reaching this object.
	/// </summary>
	void OnEnable ()
	{
		//listen for the product list and purchase events from the StoreKit GUI Manager
		StoreKitGUIManager.AndroidDisplayProducts += AndroidDisplayProducts;
		StoreKitGUIManager.AndroidProductPurchased += AndroidProductPurchased;
	}
	
	
	void OnDisable ()
	{
		StoreKitGUIManager.AndroidDisplayProducts -= AndroidDisplayProducts;
		StoreKitGUIManager.AndroidProductPurchased -= AndroidProductPurchased;
	}
	
	void Start()
	{
		ThisGameObject = gameObject;
		
		SimulateInEditor = StoreKitGUIManager.ShouldSimulateInEditor;
	}
	
    static int ExtractCoinsFromID(string productIdentifier)
    {
        // Keeps the text from the last '.' onward; an identifier with no '.' makes Substring
        // throw.
        string Suffix = productIdentifier.Substring(productIdentifier.LastIndexOf("."));
        // Keeps every digit in that suffix, e.g. ".coins500" gives "500", and "a1b2" gives "12".
        string Digits = string.Join(null, Regex.Split(Suffix, "[^\\d]"));

        int CoinAmount;
        // TryParse leaves 0 when there are no digits or the number overflows int, so that purchase
        // adds no coins.
        int.TryParse(Digits, out CoinAmount);

        return CoinAmount;
    }

    public static void AndroidProductPurchased(string ProductID)
    {
        int CoinAmount = ExtractCoinsFromID(ProductID);
        Debug.Log("Adding:" + CoinAmount + " Coins.");
        Coins.AddCoins(CoinAmount); // Reward coins depending on what the user paid for
        GameEngine.CancelClientMessage();
        Menu.Show();
    }

    //method to buy a certain type of product
    void BuyButtonPressed(IUIObject obj)
    {
        Debug.Log("BuyButtonPressed");
        // HideProducts needs AllButtons, which exists only after AndroidDisplayProducts has run.
        HideProducts();
		StoreKitGUIManager.TransactionInProgress = true;

        ProductToDisplay ptd = obj.gameObject.GetComponent<ProductToDisplay>();
        Debug.Log("Button name: " + obj.gameObject.name);
        GoogleIAB.purchaseProduct(ptd.productIdentifier);
		
		// In the editor, a success response is faked with the same product identifier.
		if(SimulateInEditor)
		{			
			// Dummy store kit success response to test in editor
			StoreKitGUIManager.AndroidPurchaseSuccessful( new GooglePurchase() { productId = ptd.productIdentifier });
		}
        Menu.Show();
    }

    void HideProducts()
    {
        foreach (GameObject o in AllButtons)
        {
            Destroy(o);
        }
		StoreKitGUIManager.productsVisible = false;
    }
	
	void CancelButtonPressed(IUIObject obj)
	{
		Debug.Log("CancelButtonPressed");
		DisplayProducts.Instance.HideProducts();
		Menu.Show();
	}
	
	//event fires when StoreKit returns with a list of products available
	void AndroidDisplayProducts (List<GoogleSkuInfo> skus, string ProductIdentifierString)
	{		
		// Each product list gets a new button list, which HideProducts later destroys.
		AllButtons = new List<GameObject>();

        // Counter so we know how many buttons to display
		int ButtonCount = 0;
		
		// Initial position for our products menu
		Vector3 InitialPos = transform.position;
		Vector3 CurrentPos = transform.position;
		
		InitialPos.y -= FlyInHeight;
		
		string ProductIdentifiers = GameEngine.GetSettingBlock(ProductIdentifierString);
		// Lines are split on "\n" only, so a kept "\r" stops the line from matching a store
		// productId.
		string[] Products = Regex.Split(ProductIdentifiers, "\n");
		
		foreach(string Product in Products)
		{
			if(Product == string.Empty)
			{
				continue;	
			}
			
			// Counted before the store lookup, so a product the store lacks still adds 0.2 s to
			// the delay of later buttons.
			ButtonCount++;
			
			// Find the store entry matching this product identifier
			GoogleSkuInfo Sku = null;
			
			foreach(GoogleSkuInfo StoreSku in skus)
			{
				// If several store entries share an id, the last one wins.
				if(StoreSku.productId == Product)
				{
					Sku = StoreSku;
				}
			}
			// A product the store did not return gets no button.
			if (Sku == null)
			{
				continue;
			}
			// Buttons appear FlyInHeight below this object and tween up into a stack below its
			// position.
			GameObject TempObject = (GameObject)Instantiate(productoDisplayGOAndroid, InitialPos, Quaternion.identity);
			AllButtons.Add(TempObject);

			//get the ProductToDisplay component
            ProductToDisplay ptd = TempObject.GetComponent<ProductToDisplay>();
            ptd.gameObject.name = Sku.title;
			ptd.SetValues(Sku);
			
			//get the button component and listen for presses
			UIButton button = TempObject.GetComponent<UIButton>();
			button.AddValueChangedDelegate(BuyButtonPressed);
			
			//move the button controls to the appropriate positions in view
			iTween.MoveTo(TempObject, iTween.Hash(
				"y", CurrentPos.y,
				"time", 0.5f,
				"easetype", "easeOutSine",
				"islocal", true,
				"delay", (ButtonCount-1) * 0.2
			));

			// Steps the next slot down, e.g. Height 1 and spacing 0.5 give y offsets 0, -1.5, -3.
			CurrentPos.y -= ptd.Height + spacing;
		}
		
		// The cancel button takes the next free slot, delayed 0.3 s per counted product after the
		// first, e.g. 0.6 s with three.
		GameObject TempCancelButton = (GameObject)Instantiate(CancelButtonGO, InitialPos, Quaternion.identity);
		AllButtons.Add(TempCancelButton);
		
		UIButton CancelButton = TempCancelButton.GetComponent<UIButton>();
		CancelButton.AddValueChangedDelegate(CancelButtonPressed);
		
		//move the button controls to the appropriate positions in view
		iTween.MoveTo(TempCancelButton, iTween.Hash(
			"y", CurrentPos.y,
			"time", 0.5f,
			"easetype", "easeOutSine",
			"islocal", true,
			"delay", (ButtonCount-1) * 0.3
		));
		
		GameEngine.PlaySoundPitch("Scroll-3.0");
	}
}
