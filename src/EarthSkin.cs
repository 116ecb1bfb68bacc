/*
 * Shows one skin of the earth object at a time and gates skin choice behind a purchase. Start
 * records each child's name and hooks the planet pop-up. Each frame, Update either enables the
 * selector or shows the purchase button, depending on a stored PlayerPrefs key.
 */
using UnityEngine;

public class EarthSkin : MonoBehaviour {

	public GameObject purchaseButton;
	public GameObject newPurchaseButton;
	public GameObject earth;
	private string[] earthSkinNames;
	private int skinCount;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(purchaseButton).onClick = PurchaseButtonClick;
		UIEventListener.Get(newPurchaseButton).onClick = PurchaseButtonClick;

		skinCount = earth.transform.childCount;
		earthSkinNames = new string[skinCount];
		for (int i = 0; i < skinCount; i++) {
			earthSkinNames[i] = earth.transform.GetChild(i).name;
		}
		PlanetPopUp popUp = gameObject.GetComponent<PlanetPopUp>();
		popUp.onSelectionChange += EarthSkinChanged;
		popUp.selection = "Earth";
	}

	void EarthSkinChanged(string selection){
		for (int i = 0; i < skinCount; i++) {
			// A selection matching no child name hides every skin.
			if(selection.Equals(earthSkinNames[i])){
				earth.transform.GetChild(i).gameObject.SetActive(true);
			}else{
				earth.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Only the key's presence is checked, not its value.
		if (!PlayerPrefs.HasKey("EarthSkins")) {
			transform.GetChild(0).GetComponent<UISprite>().enabled = false;
			collider.enabled = false;
			purchaseButton.SetActive (true);
		}else{
			newPurchaseButton.SetActive (false);
			transform.GetChild(0).GetComponent<UISprite>().enabled = true;
			collider.enabled = true;
			purchaseButton.SetActive(false);
		}
	}

	void PurchaseButtonClick(GameObject go){
		Unibiller.initiatePurchase("com.norveto.solarsystem.earthskins");
	}
}
