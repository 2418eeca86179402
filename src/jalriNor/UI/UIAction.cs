/*
 * Names the kinds of UI action and carries the object an action concerns.
 */
using UnityEngine;

namespace jalriNor.UI
{
	public enum UIAction
	{
		Click
	}

	public class UIEvent
	{
		public GameObject gameObject;
	}
}
