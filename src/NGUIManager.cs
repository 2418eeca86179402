/*
 * Drives the NGUI screens around scene loads. Start registers the loading callbacks with the
 * DoodleLegion singleton, then a coroutine either starts loading the default scene or runs the
 * finish handler at once. Load start in the "Loading" scene clears every screen except the loading
 * and knife screens and shows the loading screen. Progress then feeds its bar, and finish picks
 * the screen for the loaded scene. Screens are keyed by type name, created by reflection when
 * first asked for, and placed under one UI root. Init must run before any screen is added, since
 * it builds that root and the state dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using jalriNor.Cs;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using Object = UnityEngine.Object;
using UnityEngine;

public class NGUIManager : AbsUIManager<NGUIManager>
{
	public string defaultLoading = "Main";
	public LoadingState loadingState;
	/// <summary>
	/// A load starts only in the "Loading" scene with no load already running; otherwise the
	/// current scene gets its screen straight away.
	/// </summary>
	private IEnumerator LoadingDefaultC ()
	{
		if (!Singleton<DoodleLegion>.Instance.SceneIsLoading () && Application.loadedLevelName.Equals ("Loading")) {
			OnLoadingStart ();
			Singleton<DoodleLegion>.Instance.SceneLoadAsync (defaultLoading);
		} else {
			OnLoadingFinish ();
		}
		yield return null;
	}

	public void Start ()
	{
		Singleton<DoodleLegion>.Instance.SceneRegister (OnLoadingStart, OnLoadingProgress, OnLoadingFinish);
		StartCoroutine (LoadingDefaultC ());
	}

	public virtual void OnLoadingStart ()
	{
		Singleton<DoodleLegion>.Instance.SetTimeScale (1);
		switch (Application.loadedLevelName) {
		case "Loading":
			ClearState ();
			Singleton<DoodleLegion>.Instance.UINext<LoadingState> ();
			loadingState = GetState<LoadingState> ();
			loadingState.ClearProgress ();
			// Called only for its side effect: it creates and registers the knife screen if it is
			// missing.
			GetState<KnifeState> ();
			break;
		default:
			break;
		}
		SingletonScript<SoundManager>.Instance.StopAllEffect ();
	}

	public virtual void OnLoadingProgress (float progress)
	{
		// loadingState stays null until a load starts in the "Loading" scene, so progress before
		// that is dropped.
		if (loadingState != null) {
			loadingState.UpdateProgress (progress);
		}
	}
	
	public virtual void OnLoadingFinish ()
	{
		switch (Application.loadedLevelName) {
        case "Loading":
			break;
        case "Main":
			Singleton<DoodleLegion>.Instance.UINext<MainState> ();
			break;
        case "Playing":
			Singleton<DoodleLegion>.Instance.UINext<PlayingState> ();
			
			break;
              
		}
	}

	public virtual void ClearState ()
	{
		// Keys are copied to an array because RemoveState edits the dictionary inside the loop.
		foreach (string name in uiStates.Keys.ToArray()) {
			AbsNGUIState state = GetState (name) as AbsNGUIState;
			if (!(state is LoadingState) && !(state is KnifeState)) {
				RemoveState (state);
			}
		}
	}

    public bool lockBack;
	public override void Awake ()
	{
		base.Awake ();
	}

	private bool init = false;
	public NGUIRootHolder nguiRootHolder;
	public Camera uiCamera;

	public override void Init ()
	{
		// The flag makes repeat calls keep the existing root, camera and screens.
		if (!init) {
			init = true;
			nguiRootHolder = new NGUIRootHolder ("UI Root");
			uiCamera = nguiRootHolder.go.GetComponentInChildren<Camera> ();
			uiStates = new Dictionary<string, IUIState> ();
		}


	}

	public override bool IsLocked {
		get {
			return base.IsLocked;
		}
		set {
			base.IsLocked = value;
			// Locking also turns off NGUIClick and blocks the Escape back action in Update.
			NGUIClick.sIsEnable = !value;
			lockBack = value;
		}

	}

	public override void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (!lockBack) {
                // While a full-screen ad shows, Escape hides the ads instead of going back.
                if (DoodlePlatform.IsFullScreenShowing() || DoodlePlatform.IsFullScreenSmallIsShowing()) {
                    DoodlePlatform.HideAds();
                    DoodlePlatform.HideExitAds();
                    return;
                }
				Last ();
			}
		}
	}

	public void Next<T> (params object[] messages)
	{
		Next (typeof(T).Name, messages);
	}

	#region extenstion

	public override IUIState GetState (string key)
	{
        IUIState state = base.GetState(key);
		if (state == null) {
			// Keys are bare type names, so Type.GetType finds only types without a namespace in
			// this assembly or mscorlib.
			state = Activator.CreateInstance (Type.GetType (key)) as AbsNGUIState;
            AddState((AbsNGUIState)state);
        }
        return state;
	}

	public T GetState<T> () where T : IUIState
	{
		string key = typeof(T).Name;
		return (T)GetState (key);
	}

	public override void Next (string key, params object[] messages)
	{
        // The base lookup is used so that a missing screen is added before base navigation runs.
        if (base.GetState(key) == null) {
			AddState (Activator.CreateInstance (Type.GetType (key)) as AbsNGUIState);
		}
		base.Next (key, messages);
	}

	public override void Last (string key = null, params object[] messages)
	{
		// With no key given, back goes to the current screen's LastState; with none, it does nothing.
		if (string.IsNullOrEmpty (key) && CurrentState != null && CurrentState.LastState != null) {
			key = CurrentState.LastState.Key ();
		}
        if (!string.IsNullOrEmpty (key) && base.GetState(key) == null)
        {
            AddState(Activator.CreateInstance(Type.GetType(key)) as AbsNGUIState);
        }
		base.Last (key, messages);
	}

	#endregion

	public void AddState (AbsNGUIState nguiState)
	{
		// Keyed by runtime type name, so a second instance of the same type replaces the first
		// entry.
		uiStates [nguiState.GetType ().Name] = nguiState;
		nguiState.go.transform.parent = nguiRootHolder.GetRootTransform ();
		nguiState.go.transform.localScale = Vector3.one;
		nguiState.go.transform.localPosition = Vector3.one;
		// New screens start hidden.
		nguiState.Active (false);
	}

	public void RemoveState (AbsNGUIState nguiState)
	{
		nguiState.Destroy ();
		// Removal uses the same type-name key that AddState wrote.
		uiStates.Remove (nguiState.GetType ().Name);
	}
}
