using System;
using UnityEngine;

/// <summary>
/// A button's click listeners, called with the button and obj, the value the code put on it.
/// While sIsEnable is false no tap does anything.
/// </summary>
public class NGUIClick : MonoBehaviour
{
	public static bool sIsEnable = true;

	public object obj;
	public Action<GameObject, object> onClick;

	void OnClick ()
	{
		if (sIsEnable && onClick != null) {
			onClick (gameObject, obj);
		}
	}

	public void ClearListener ()
	{
		onClick = null;
	}
}
