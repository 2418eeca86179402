using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// The start: does what the Loading scene's objects do. The managers live on the UI manager's
/// object, which survives scene loads, and the ad replies' handler on UnityHandler's, which the
/// Android side messages; NGUIManager then loads the Main scene.
/// </summary>
public class GameStart : MonoBehaviour
{
	void Awake ()
	{
		GameObject managers = SingletonScript<NGUIManager>.Instance.gameObject;
		managers.AddComponent<KnifeUnityHandler> ();
		managers.AddComponent<UISoundHandler> ();
		managers.AddComponent<FingerGestures> ();
		SingletonScript<UnityHandler>.Instance.gameObject.AddComponent<UnityAdsHandler> ();
	}
}
