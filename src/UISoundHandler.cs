/*
 * Plays the btn sound for every action handled by UIActionHandler, except on objects named button1
 * to button5. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using jalriNor.Unity;

public class UISoundHandler : MonoBehaviour {

	private void Start() {
		SingletonScript<UIActionHandler>.Instance.onHandleAction += OnHandleAction;
	}

	private void OnDestroy() {
		SingletonScript<UIActionHandler>.Instance.onHandleAction -= OnHandleAction;
	}

	private bool OnHandleAction(jalriNor.UI.UIAction uiAction, string actionValue, jalriNor.UI.UIEvent uiEvent) {
		switch(uiEvent.gameObject.name) {
		case "button1":
		case "button2":
		case "button3":
		case "button4":
		case "button5":
			break;
		default:
			SingletonScript<SoundManager>.Instance.PlayEffect("btn", false);
			break;
		}
		// Always returns false, whatever the sound choice.
		return false;
	}
}
