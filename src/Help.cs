/*
 * Shows the first child of this object when the open button is clicked and hides it when the close
 * button is clicked.
 */
using UnityEngine;

public class Help : MonoBehaviour {

	public GameObject closeButton;
	public GameObject openButton;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (closeButton).onClick = CloseButtonClick;
		UIEventListener.Get (openButton).onClick = OpenButtonClick;
	}
	
	void CloseButtonClick(GameObject go){
		transform.GetChild(0).gameObject.SetActive (false);
	}

	void OpenButtonClick(GameObject go){
		transform.GetChild(0).gameObject.SetActive (true);
	}
}
