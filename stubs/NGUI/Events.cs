// Stands in for NGUI's event system: UICamera (sends a tap to an object) and UIEventListener.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	/// <summary>Raised after every tap's OnClick message, with the tapped object.</summary>
	public static VoidDelegate onClick;

	/// <summary>Sends the message to the scripts of the active object go; for "OnClick", then raises onClick(go).</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (funcName == "OnClick" && onClick != null) onClick(go);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}
