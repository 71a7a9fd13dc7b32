/*
 * One purchasable entry. Initialize fills the labels and stores the product ID, which buyProduct
 * later hands to IAPManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiConsumableIAPItem : MonoBehaviour {

	public Text costText;
	public Text descriptionText;
	public Text amountText;

	public Button buyBtn;


	private string productID;
	
	public void Initialize(int amount, string cost, string description, string purchasingID){
		// "N0" adds group separators and drops decimals, so 10000 shows as "10,000" under an
		// English culture.
		amountText.text = amount.ToString("N0");
		descriptionText.text = description;
		costText.text = cost;
		productID = purchasingID;
	}

	public void buyProduct(){
		Singleton<IAPManager>.Instance.BuyProductID(productID);
	}
}
