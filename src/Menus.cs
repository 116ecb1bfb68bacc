/*
 * Opens and closes a menu object from two buttons, hiding the main UI and pausing time while it is
 * open; closing sets time back to 1.
 */
using UnityEngine;

public class Menus : MonoBehaviour {

	public GameObject menuButton;
	public GameObject exitMenuButton;
	public GameObject mainUI;
	public GameObject menu;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (menuButton).onClick += OpenMenu;
		UIEventListener.Get (exitMenuButton).onClick += ExitMenu;
	}

	void OpenMenu(GameObject go){
		mainUI.SetActive(false);
		menu.SetActive (true);
		Time.timeScale = 0;
	}
	
	void ExitMenu(GameObject go){
		mainUI.SetActive (true);
		menu.SetActive (false);
		Time.timeScale = 1;
	}

	void Update(){
	}
}
