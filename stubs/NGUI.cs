// Stand-in for the NGUI widgets that the scripts use (global namespace, as NGUI has them), written
// from the scripts' calls; NGUI itself can't be had here. Clicks arrive as the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

/// <summary>Boxes that share a radioButtonRoot form a radio group; a checked box can be clicked off.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);
	public OnStateChange onStateChange;
	public Transform radioButtonRoot;
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			if (value && radioButtonRoot != null)
				foreach (UICheckbox other in radioButtonRoot.gameObject.GetComponentsInChildren<UICheckbox>())
					if (other != this && other.radioButtonRoot == radioButtonRoot) other.isChecked = false;
			mChecked = value;
			if (onStateChange != null) onStateChange(value);
		}
	}

	void OnClick() { isChecked = !isChecked; }
}

/// <summary>Enabled is its collider's enabled, so a disabled button takes no click.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled { get { return collider.enabled; } set { collider.enabled = value; } }
}

public class UIButtonColor : MonoBehaviour
{
	/// <summary>Whether the hover tint is on, for the host to show.</summary>
	public bool hoverTint { get; private set; }

	public void OnHover(bool isOver) { hoverTint = isOver; }
}

/// <summary>Setting selection fires onSelectionChange only when the value changes.</summary>
public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);
	public OnSelectionChange onSelectionChange;
	public List<string> items = new List<string>();
	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (onSelectionChange != null) onSelectionChange(value);
		}
	}
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}
