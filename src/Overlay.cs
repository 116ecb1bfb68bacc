using UnityEngine;

public class Overlay : MonoBehaviour {

	public GameObject target; //this is the planet where this label is referencing
	private UIAnchor anchor;
	private GameObject child;
	public GameObject checkBoxObj;
	private bool overlayOn;
	public GameObject camPositionObj;
	public GameObject camTargetObj; //used to determine which overlay labels are on the camera
	private string currentCamSelection;
	private string currentCamTarget;

	// Use this for initialization
	void Start () {
		// The label is the first child; only it is toggled, so this script keeps running while the
		// label is hidden.
		child = gameObject.transform.GetChild(0).gameObject; //gets the child object
		anchor = child.GetComponent<UIAnchor> ();
		UICheckbox cb = checkBoxObj.GetComponent<UICheckbox>();
		cb.onStateChange += OverlayCheckBox;
		overlayOn = cb.isChecked;
		camPositionObj.GetComponentInChildren<PlanetPopUp>().onSelectionChange += CamPosChange;
		camTargetObj.GetComponentInChildren<PlanetPopUp>().onSelectionChange += CamTargetChange;
		// Both start from their popups' selections, as CamPosChange and CamTargetChange keep them.
		currentCamSelection = camPositionObj.GetComponentInChildren<PlanetPopUp>().selection;
		currentCamTarget = camTargetObj.GetComponentInChildren<PlanetPopUp>().selection;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		//converts the 3d space coordinates of the target into screen space coordinates.  Bottom left of screen is 0,0
		//and top right is 1,1.  Z = 0 is on the camera and is in front of the camera when z > 0
		Vector3 viewPos = Camera.main.WorldToViewportPoint (target.transform.position); 

		//if the target is not too close meaning its big in your face, the checkbox is on, the overlay is selected
		//for display on the camera and its not selected for the target, then it displays
		if (Vector3.Distance (Camera.main.transform.position, target.transform.position) > 20 && overlayOn == true
						&& ((currentCamSelection.Equals(gameObject.name) == false) || currentCamSelection.Equals(currentCamTarget))) {
						//if its not selected or its not selected for a target

						if (viewPos.z > 0) {
										// A z value of 0 or less means the planet is behind the
										// camera, where the x and y values would place the label
										// wrongly.
										child.SetActive (true);
										// The viewport x and y, which run from 0 to 1, become the
										// relative anchor offset, e.g. (0.5, 0.5) puts the label
										// at the centre of the screen.
										anchor.relativeOffset = new Vector2 (viewPos.x, viewPos.y);//it sets the labels anchor to be aligned to where the target is on the screen
						} else {
										child.SetActive (false);//if its not in view, it doesnt display

						}

		} else {
						child.SetActive (false);//off
		}
	}

	void OverlayCheckBox(bool isChecked){
		overlayOn = isChecked;
	}

	void CamPosChange(string selection){
		currentCamSelection = selection;
	}

	void CamTargetChange(string selection){
		currentCamTarget = selection;
	}
}
