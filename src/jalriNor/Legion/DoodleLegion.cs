using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion.UI;

/// <summary>
/// The game's hub: moves between UI states through the UI manager, carries typed events (the finger
/// events of FingerGestures among them) and loads scenes.
/// </summary>
public class DoodleLegion : Singleton<DoodleLegion>
{
	public IUIManager uiManager;

	private Dictionary<Type, Delegate> events = new Dictionary<Type, Delegate> ();

	private Action<float> onSceneProgress;
	private Action onSceneFinish;
	private bool sceneLoading;

	public DoodleLegion ()
	{
		FingerGestures.OnFingerDown += EventPost<FingerDownEvent>;
		FingerGestures.OnFingerMove += EventPost<FingerMotionEvent>;
		FingerGestures.OnFingerUp += EventPost<FingerUpEvent>;
	}

	public void UINext<T> (params object[] messages) where T : IUIState
	{
		uiManager.Next (typeof(T).Name, messages);
	}

	public void UILast ()
	{
		uiManager.Last ();
	}

	public IUIState UICurrent ()
	{
		return uiManager.CurrentState;
	}

	public void EventRegister<T> (Action<T> listener)
	{
		Delegate listeners;
		events.TryGetValue (typeof(T), out listeners);
		events [typeof(T)] = Delegate.Combine (listeners, listener);
	}

	public void EventUnregister<T> (Action<T> listener)
	{
		Delegate listeners;
		if (events.TryGetValue (typeof(T), out listeners)) {
			events [typeof(T)] = Delegate.Remove (listeners, listener);
		}
	}

	/// <summary>
	/// Calls the listeners registered for exactly T.
	/// </summary>
	public void EventPost<T> (T e)
	{
		Delegate listeners;
		if (events.TryGetValue (typeof(T), out listeners) && listeners != null) {
			((Action<T>)listeners) (e);
		}
	}

	/// <summary>
	/// The handlers of scene loads: progress (0..1, every frame of a load) and finish (once the
	/// scene is loaded). The code that starts a load calls its start handler itself.
	/// </summary>
	public void SceneRegister (Action start, Action<float> progress, Action finish)
	{
		onSceneProgress = progress;
		onSceneFinish = finish;
	}

	public void SceneLoadAsync (string name)
	{
		sceneLoading = true;
		jalriNor.Unity.SingletonScript<Handler>.Instance.StartCoroutine (SceneLoadC (Application.LoadLevelAsync (name)));
	}

	private IEnumerator SceneLoadC (AsyncOperation operation)
	{
		while (!operation.isDone) {
			if (onSceneProgress != null) {
				onSceneProgress (operation.progress);
			}
			yield return null;
		}
		sceneLoading = false;
		if (onSceneProgress != null) {
			onSceneProgress (1);
		}
		if (onSceneFinish != null) {
			onSceneFinish ();
		}
	}

	public bool SceneIsLoading ()
	{
		return sceneLoading;
	}

	public void SetTimeScale (float timeScale)
	{
		Time.timeScale = timeScale;
	}

	/// <summary>
	/// Resets the data proxies; this framework keeps none, so there is nothing to do.
	/// </summary>
	public void ProxyReset (params object[] messages)
	{
	}
}
