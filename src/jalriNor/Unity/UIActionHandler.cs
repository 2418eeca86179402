using UnityEngine;
using jalriNor.UI;

namespace jalriNor.Unity
{
	/// <summary>
	/// Raises every UI action (a tap on an NGUI object) to its listeners.
	/// </summary>
	public class UIActionHandler : SingletonScript<UIActionHandler>
	{
		public delegate bool HandleAction (UIAction uiAction, string actionValue, UIEvent uiEvent);

		public event HandleAction onHandleAction;

		public void Handle (UIAction uiAction, string actionValue, GameObject go)
		{
			if (onHandleAction != null) {
				onHandleAction (uiAction, actionValue, new UIEvent { gameObject = go });
			}
		}
	}
}
