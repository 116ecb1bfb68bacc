// The start: plays the Unity engine's part for the scripts in src/. It builds the objects that the
// scene would hold, wires their fields, runs frames and takes typed lines from standard input:
// click NAME, pick NAME ITEM, wait SECONDS. After each line it prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Equals Engine.fixedDeltaTime, so at time scale 1 each frame runs exactly one FixedUpdate,
	/// and a wait of s seconds becomes s / 0.02 frames (0.5 s is 25 frames).
	/// </summary>
	public const float FrameTime = 0.02f;
	/// <summary>
	/// scene is the root whose children Screen prints, not itself; globe is the one object whose
	/// forward and up Screen adds.
	/// </summary>
	static GameObject scene, globe;
	/// <summary>
	/// Objects whose world position Screen prints; cleared on each BuildScene because the list is
	/// static and tests rebuild the scene many times.
	/// </summary>
	static readonly List<GameObject> bodies = new List<GameObject>();

	/// <summary>
	/// Prints the first screen, then for each input line echoes it after "&gt; ", prints Do's reply
	/// and the screen again, until ReadLine returns null at the end of input.
	/// </summary>
	public static void Main()
	{
		BuildScene();
		Console.Write(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(Do(line));
			Console.Write(Screen());
		}
	}

	/// <summary>
	/// The parent is set while the new object is still active and at the origin; only then is it
	/// switched off, so an inactive object still keeps its place in the tree.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The Collider is what Reach looks for, so only objects made here or through Button and Popup
	/// can be clicked or picked.
	/// </summary>
	static GameObject Clickable(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// UIButton.isEnabled reads and writes this object's collider, so the collider must exist
	/// before the button is used.
	/// </summary>
	static GameObject Button(string name, GameObject parent)
	{
		GameObject go = Clickable(name, parent);
		go.AddComponent<UIButton>();
		return go;
	}

	static GameObject Label(string name, GameObject parent, string text)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	/// <summary>
	/// Items go in before the selection. No handler can be attached yet, because nothing under the
	/// inactive root has woken, so setting the selection fires nothing; a null selection leaves the
	/// list unselected.
	/// </summary>
	static T Popup<T>(string name, GameObject parent, string selection, params string[] items) where T : UIPopupList, new()
	{
		T popup = Clickable(name, parent).AddComponent<T>();
		popup.items = new List<string>(items);
		popup.selection = selection;
		return popup;
	}

	/// <summary>Builds and wires the scene under an inactive root, activates it and runs the first frame.</summary>
	public static void BuildScene()
	{
		// Clears the objects, clocks, time scale and PlayerPrefs but not the banner flag, which
		// the next line resets, so every rebuild starts from the same state.
		Engine.Reset();
		PenguinAdManager.startBannerAds();
		bodies.Clear();
		scene = new GameObject("Scene");
		// While the root is inactive, AddComponent runs no Awake or OnEnable, so every field below
		// is wired before any script wakes.
		scene.SetActive(false);

		// The Sun at the origin, its forward along z; the bodies are placed by SolarLunarOrbit.
		SolarLunarOrbit orbit = Make("Sun", scene).AddComponent<SolarLunarOrbit>();
		orbit.vernalEquinox = Make("VernalEquinox", scene);
		orbit.earth = Make("Earth", scene);
		globe = Make("Globe", orbit.earth);
		// A second object named Earth, made after the orbit's Earth. Find returns the first by
		// creation order, so "Earth" always means the orbit body, not this skin or the overlay of
		// the same name below.
		Make("Earth", globe);
		Make("EarthNight", globe, false);
		Make("EarthClouds", globe, false);
		orbit.moon = Make("Moon", scene);
		GameObject camera = Make("MainCamera", scene);
		camera.AddComponent<Camera>();
		// Euler(90, 0, 0) turns forward (0, 0, 1) into (0, -1, 0) and up into (0, 0, 1), so the
		// camera looks straight down on the Sun with the top of its view toward +z.
		camera.transform.position = new Vector3(0, 600, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		bodies.AddRange(new[] { orbit.gameObject, orbit.vernalEquinox, orbit.earth, orbit.moon, camera });

		GameObject ui = Make("UI", scene);
		DateAndTime time = ui.AddComponent<DateAndTime>();
		GameObject steps = Make("StepBoxes", ui);
		time.minuteCheckBoxObj = Clickable("Minutes", steps);
		time.hourCheckBoxObj = Clickable("Hours", steps);
		time.dayCheckBoxObj = Clickable("Days", steps);
		time.monthCheckBoxObj = Clickable("Months", steps);
		// All four boxes share steps as their radio root, so checking one unchecks the others;
		// none starts checked.
		foreach (GameObject box in new[] { time.minuteCheckBoxObj, time.hourCheckBoxObj, time.dayCheckBoxObj, time.monthCheckBoxObj })
			box.AddComponent<UICheckbox>().radioButtonRoot = steps.transform;
		time.slowerButtonObj = Button("Slower", ui);
		time.fasterButtonObj = Button("Faster", ui);
		time.currentTimeButton = Button("Now", ui);
		time.editTimeButtonObj = Button("EditTime", ui);
		time.timeDisplayLabel = Label("TimeLabel", ui, "").GetComponent<UILabel>();
		time.sun = orbit.gameObject;
		GameObject overlayBox = Clickable("OverlayBox", ui);
		// Starts checked; no listener is attached yet, so no state change fires.
		overlayBox.AddComponent<UICheckbox>().isChecked = true;
		string[] planets = { "Sun", "Earth", "Moon" };
		GameObject camPosition = Popup<PlanetPopUp>("CameraPosition", ui, "Sun", planets).gameObject;
		GameObject camTarget = Popup<PlanetPopUp>("CameraTarget", ui, "Earth", planets).gameObject;
		// One Overlay per body, each named after its body and holding a label with a UIAnchor. All
		// of them share the one overlay box and the two camera popups.
		foreach (GameObject planet in new[] { orbit.earth, orbit.moon })
		{
			Overlay overlay = Make(planet.name, ui).AddComponent<Overlay>();
			Label(planet.name + "Label", overlay.gameObject, planet.name).AddComponent<UIAnchor>();
			overlay.target = planet;
			overlay.checkBoxObj = overlayBox;
			overlay.camPositionObj = camPosition;
			overlay.camTargetObj = camTarget;
		}
		GameObject menuButton = Button("MenuButton", ui);
		menuButton.AddComponent<FlashingButton>();
		GameObject plainMenuButton = Button("PlainMenuButton", ui);
		GameObject helpButton = Button("HelpButton", ui);

		// The date picker stays inactive until Edit Time.
		GameObject picker = Make("DatePicker", scene, false);
		DatePopUp datePopUp = picker.AddComponent<DatePopUp>();
		time.dateAndTimePopup = picker;
		// The date lists start empty with no selection; Screen prints no range for a list without
		// items.
		datePopUp.y1DropDownObj = Popup<UIPopupList>("Year1", picker, null).gameObject;
		datePopUp.y2DropDownObj = Popup<UIPopupList>("Year2", picker, null).gameObject;
		datePopUp.y3DropDownObj = Popup<UIPopupList>("Year3", picker, null).gameObject;
		datePopUp.y4DropDownObj = Popup<UIPopupList>("Year4", picker, null).gameObject;
		datePopUp.monthDropDownObj = Popup<UIPopupList>("Month", picker, null).gameObject;
		datePopUp.dayDropDownObj = Popup<UIPopupList>("Day", picker, null).gameObject;
		datePopUp.hourDropDownObj = Popup<UIPopupList>("Hour", picker, null).gameObject;
		datePopUp.minuteDropDownObj = Popup<UIPopupList>("Minute", picker, null).gameObject;
		datePopUp.setButtonObj = Button("SetDate", picker);
		datePopUp.exitButtonObj = Button("ExitDate", picker);
		datePopUp.dateAndTimeObj = ui;
		datePopUp.mainUI = ui;

		Menu menu = Make("Menu", scene).AddComponent<Menu>();
		GameObject panel = Make("MenuPanel", menu.gameObject, false);
		menu.menuButton = menuButton;
		menu.mainUI = ui;
		menu.removeAdsButton = Button("RemoveAds", panel);
		menu.removeAdsPrice = Label("RemoveAdsPrice", panel, "$0.99");
		menu.moreAppsButton = Button("MoreApps", panel);
		menu.contactButton = Button("Contact", panel);
		menu.restorePurchasesButton = Button("RestorePurchases", panel);
		menu.earthSkinsPrice = Label("SkinsPrice", panel, "$0.99");
		menu.exitMenuButton = Button("ExitMenu", panel);
		// The skin list names the globe's three children in the same order they were made.
		EarthSkin skins = Popup<PlanetPopUp>("SkinPicker", panel, null, "Earth", "EarthNight", "EarthClouds").gameObject.AddComponent<EarthSkin>();
		Make("SkinSprite", skins.gameObject).AddComponent<UISprite>();
		skins.earth = globe;
		skins.purchaseButton = Button("BuySkins", panel);
		skins.newPurchaseButton = Button("BuySkinsNew", panel);

		Menus plainMenu = Make("PlainMenu", scene).AddComponent<Menus>();
		plainMenu.menu = Make("PlainMenuPanel", plainMenu.gameObject, false);
		plainMenu.menuButton = plainMenuButton;
		plainMenu.exitMenuButton = Button("ExitPlainMenu", plainMenu.menu);
		plainMenu.mainUI = ui;

		Help help = Make("Help", scene).AddComponent<Help>();
		help.openButton = helpButton;
		help.closeButton = Button("CloseHelp", Make("HelpPanel", help.gameObject, false));

		// Wakes every behaviour now active in the hierarchy, depth first; the picker and the
		// panels stay asleep until shown.
		scene.SetActive(true);
		// The first frame runs Start on every live behaviour, then one FixedUpdate and one Update.
		Engine.Frame(FrameTime);
	}

	/// <summary>The first object by that name, in the order the scene made them.</summary>
	public static GameObject Find(string name)
	{
		// Inactive objects are searched too.
		foreach (GameObject go in Engine.Objects) if (go.name == name) return go;
		return null;
	}

	/// <summary>Reaches a clickable object as a raycast would: active, with its collider enabled.</summary>
	static GameObject Reach(string name, out string refusal)
	{
		GameObject go = null;
		// Same-named objects without a collider are skipped, so the clickable one is found even
		// when it was not made first.
		foreach (GameObject o in Engine.Objects) if (o.name == name && o.GetComponent<Collider>() != null) { go = o; break; }
		// An empty refusal means reachable. At start the Faster button's collider is off, giving
		// "Faster can't be reached".
		refusal = go == null ? "nothing clickable is named " + name + "\n"
			: !go.activeInHierarchy || !go.GetComponent<Collider>().enabled ? name + " can't be reached\n" : "";
		return refusal == "" ? go : null;
	}

	/// <summary>Takes one typed line; returns what it has to say about it. A click or pick lands in one frame.</summary>
	public static string Do(string line)
	{
		// Empty entries are dropped, so extra spaces are harmless and a blank line gives w.Length
		// 0 and an empty reply.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string refusal;
		if (w.Length == 2 && w[0] == "click")
		{
			GameObject go = Reach(w[1], out refusal);
			// OnClick goes to every behaviour on the object, such as a checkbox and an event
			// listener side by side.
			if (go != null) go.SendMessage("OnClick");
			// A frame runs even after a refusal, so a refused click still advances time by one
			// frame.
			Engine.Frame(FrameTime);
			return refusal;
		}
		if (w.Length == 3 && w[0] == "pick")
		{
			GameObject go = Reach(w[1], out refusal);
			UIPopupList popup = go == null ? null : go.GetComponent<UIPopupList>();
			// Checks run in order: not a list, item not listed, then set. Picking the current
			// selection fires no change.
			if (go != null && popup == null) refusal = w[1] + " is not a list\n";
			else if (go != null && !popup.items.Contains(w[2])) refusal = w[1] + " does not list " + w[2] + "\n";
			else if (go != null) popup.selection = w[2];
			Engine.Frame(FrameTime);
			return refusal;
		}
		// The invariant culture makes "0.5" parse the same in every locale.
		if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			// Math.Round rounds halves to even, so "wait 0.01" gives 0.5 frames and runs none,
			// while "wait 0.02" runs one. Frames pass real seconds; Frame scales them by
			// Time.timeScale.
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
			return "";
		}
		// Malformed commands such as "wait x" or "click" with three words fall through to here.
		return w.Length == 0 ? "" : "unknown command: " + line + "\n";
	}

	/// <summary>Each active object a line, indented under its parent, with its state.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < scene.transform.childCount; i++) Print(scene.transform.GetChild(i).gameObject, "", sb);
		// touchCount reads 0 until a script sets it.
		sb.AppendFormat("time scale {0}, banner {1}, touchCount {2}\n\n", Time.timeScale,
			PenguinAdManager.bannerPaused ? "paused" : "showing", PlayerPrefs.GetInt("touchCount"));
		return sb.ToString();
	}

	static void Print(GameObject go, string indent, StringBuilder sb)
	{
		// activeSelf, not activeInHierarchy: the recursion stops at an inactive object, so its
		// whole subtree is left out.
		if (!go.activeSelf) return;
		List<string> parts = new List<string> { indent + go.name };
		if (bodies.Contains(go)) parts.Add("at " + go.transform.position);
		if (go == globe) parts.Add("forward " + go.transform.forward + " up " + go.transform.up);
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) parts.Add("\"" + label.text + "\"");
		UICheckbox box = go.GetComponent<UICheckbox>();
		if (box != null) parts.Add(box.isChecked ? "[x]" : "[ ]");
		UIPopupList popup = go.GetComponent<UIPopupList>();
		// The range is printed as the first and last item; an empty list prints nothing.
		if (popup != null && popup.items.Count > 0)
			parts.Add("= " + popup.selection + " of " + popup.items[0] + ".." + popup.items[popup.items.Count - 1]);
		UIAnchor anchor = go.GetComponent<UIAnchor>();
		if (anchor != null) parts.Add(string.Format("offset ({0:0.00}, {1:0.00})", anchor.relativeOffset.x, anchor.relativeOffset.y));
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) parts.Add(sprite.enabled ? "shown" : "hidden");
		UIButtonColor color = go.GetComponent<UIButtonColor>();
		if (color != null) parts.Add(color.hoverTint ? "hover tint on" : "hover tint off");
		Collider collider = go.GetComponent<Collider>();
		// Only a disabled collider is marked; an enabled one prints nothing.
		if (collider != null && !collider.enabled) parts.Add("disabled");
		sb.AppendLine(string.Join("  ", parts));
		for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, indent + "  ", sb);
	}
}
