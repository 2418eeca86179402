/*
 * Drives a video-ad reward button for one key. It listens to UnityAdsHelper readiness events,
 * shows or hides the button by the key's watch limit, and greys it while no ad is ready.
 */
using UnityEngine;
using jalriNor.Cs;

public class UnityAdsAdapter : MonoBehaviour {

	public UILabel free;
	public UILabel count;
	public UISprite icon;
	public UISprite videoIcon;
	public UISprite btn;

	// UnityAdsHelper.TYPE_GOLD/UnityAdsHelper.TYPE_SAVEME
	public string key = UnityAdsHelper.TYPE_GOLD;

	private void Start() {
		Singleton<UnityAdsHelper>.Instance.onVideoAds += OnVideoAds;

		UIEventListener.Get(btn.gameObject).onClick += OnClick;

		// Applies the current readiness at start, because the event only fires on later ad
		// callbacks or a reset.
		OnVideoAds(UnityAdsHelper.IsUnityAdsReady());
	}

	private void OnDestroy() {
		Singleton<UnityAdsHelper>.Instance.onVideoAds -= OnVideoAds;
	}

	private void OnEnable() {
	}

	public void OnClick(GameObject go) {
		Singleton<UnityAdsHelper>.Instance.ShowUnityAds(key);
	}

	public void Reset(string key) {
		// Only stores the key; the display keeps its old state until OnVideoAds runs again.
		this.key = key;
	}

	public void OnVideoAds(bool available) {
		if (Singleton<UnityAdsHelper>.Instance.IsKeyAvailable(key)) {
			free.enabled = true;
			count.enabled = true;
			if (key == UnityAdsHelper.TYPE_GOLD) {	// Show gold count
				icon.enabled = true;
				count.text = "+5";
			} else if (key == UnityAdsHelper.TYPE_SAVEME) {
				count.text = "Save Me";
				icon.enabled = false;
			}
			videoIcon.enabled = true;
			btn.enabled = true;
			btn.collider.enabled = true;

			// An ad that is not ready keeps the button visible and clickable but tinted gray.
			free.color = available ? Color.white : Color.gray;
			count.color = available ? Color.white : Color.gray;
			icon.color = available ? Color.white : Color.gray;
			videoIcon.color = available ? Color.white : Color.gray;
			btn.color = available ? Color.white : Color.gray;
		} else {
			free.enabled = false;
			count.enabled = false;
			icon.enabled = false;
			videoIcon.enabled = false;
			btn.enabled = false;
			btn.collider.enabled = false;
		}
	}
}
