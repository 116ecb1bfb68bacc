/*
 * Runs a menu panel held in the first child: opening it pauses banner ads, hides the main UI and
 * freezes time, and closing reverses each step. Store buttons start a purchase or a restore. Each
 * frame, Update polls PlayerPrefs to hide the remove-ads entries and relabel the skins price once
 * those purchases are stored.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	public GameObject removeAdsButton;
	public GameObject moreAppsButton;
	public GameObject contactButton;
	public GameObject removeAdsPrice;
	public GameObject earthSkinsPrice;
	public GameObject menuButton;
	public GameObject exitMenuButton;
	public GameObject mainUI;
	public GameObject restorePurchasesButton;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (restorePurchasesButton).onClick = RestorePurchases;
		UIEventListener.Get (removeAdsButton).onClick = RemoveAdsClick;
		UIEventListener.Get (moreAppsButton).onClick = MoreAppsClick;
		UIEventListener.Get (contactButton).onClick = ContactClick;
		// These use +=, so they add to any handler other components have put on the same button.
		UIEventListener.Get (menuButton).onClick += OpenMenu;
		UIEventListener.Get (exitMenuButton).onClick += ExitMenu;
	}

	void RestorePurchases(GameObject go){
		Unibiller.restoreTransactions();
	}

	void RemoveAdsClick(GameObject go){
		Unibiller.initiatePurchase("com.norveto.solarsystem.removeads");
	}

	void MoreAppsClick(GameObject go){

	}

	void ContactClick(GameObject go){

	}	

	void Update(){
		// GetInt returns 0 for a missing key, so the entries stay until the flag is stored as 1.
		if (PlayerPrefs.GetInt("removeads") == 1) {
			print ("removed");
			removeAdsButton.SetActive (false);
			removeAdsPrice.SetActive (false);
		}

		if (PlayerPrefs.GetInt ("EarthSkins") == 1) {
			earthSkinsPrice.GetComponent<UILabel>().text = "Choose Skin";
		}
	}

	void OpenMenu(GameObject go){
		PenguinAdManager.pauseBannerAds ();
		transform.GetChild (0).gameObject.SetActive (true);
		mainUI.SetActive (false);
		Time.timeScale = 0;
	}
	
	void ExitMenu(GameObject go){
		PenguinAdManager.startBannerAds ();
		transform.GetChild (0).gameObject.SetActive (false);
		mainUI.SetActive (true);
		Time.timeScale = 1;
	}
}
