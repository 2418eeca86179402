/*
 * Rate panel with the shared top bar. Reset refreshes both holders and hides the feature view. A
 * click on the rate background opens the platform rating page for the app's package id and logs
 * the event. Back navigation always returns MainState, whatever the setter stored.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class RateState :  AbsNGUIPanelState{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;

	public override void Init ()
	{
		// The top bar is cast back from AddCompHolder so its own members stay reachable. Its
		// offset and size match the other panels that use it.
		topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
		uiHolder = AddCompHolder(new NGUICompHolder("ratepanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));

	}

	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);
		DoodlePlatform.HideFeatureview();
	}
	
	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
		case "rate_rete_bg":
			DoodlePlatform.Rate("com.meldevan.knife");
			Singleton<FlurryLogger>.Instance.Rate_Open();
			break;
		}
	}
	
	public override void OnDrag(GameObject go, Vector2 delta)
	{
		
	}
	
	public override void OnPress(GameObject go, bool pressed)
	{
		
	}
	
	public override void OnHover(GameObject go, bool isOver)
	{
		
	}
	
	// default last state
	public override IUIState LastState {
		get {
			return NGUIManager.Instance.GetState<MainState>();
		}
		set {
			base.LastState = value;
		}
	}
}
