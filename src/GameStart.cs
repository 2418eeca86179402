using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// The start: does what the Loading scene's objects do. The managers live on the UI manager's
/// object, which survives scene loads; NGUIManager then loads the Main scene.
/// </summary>
public class GameStart : MonoBehaviour
{
	void Awake ()
	{
		GameObject managers = SingletonScript<NGUIManager>.Instance.gameObject;
		managers.AddComponent<KnifeUnityHandler> ();
		managers.AddComponent<UISoundHandler> ();
		managers.AddComponent<FingerGestures> ();
	}
}
