/*
 * Exit dialog. On each Reset it hides the feature view and checks whether a small full-screen ad
 * is ready; if so it shows the exit ad and pushes the title and button anchors apart to make room,
 * and if not it uses a tighter layout. A click either quits the application or hides the exit ad
 * and returns to the previous state. The "more" buttons also open the more-games page first. Back
 * navigation defaults to MainState.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class QuitState :  AbsNGUIDialogState{
	public NGUICompHolder uiHolder;

	public override void Init ()
	{
		uiHolder = AddCompHolder(new NGUICompHolder("quitepanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));

	}

	public override void Reset(params object[] messages)
	{
		uiHolder.Reset(messages);
		DoodlePlatform.HideFeatureview();

		// The two layouts differ only in vertical anchor offsets. With the ad, the title sits at
		// 0.8975 and the buttons at 0.123125 of the height, near the edges; without it they sit at
		// 0.6 and 0.323125.
		if(DoodlePlatform.IsFullScreenSmallIsReady()){
			DoodlePlatform.ShowExitAds();
			uiHolder.GetComponent<UIAnchor>("quite_title").relativeOffset =new Vector2(0.5f,0.8975f);
			uiHolder.GetComponent<UIAnchor>("quite_button").relativeOffset =new Vector2(0.5f,0.123125f);
		}else{
			uiHolder.GetComponent<UIAnchor>("quite_title").relativeOffset =new Vector2(0.5f,0.6f);
			uiHolder.GetComponent<UIAnchor>("quite_button").relativeOffset =new Vector2(0.5f,0.323125f);

		}
	}
	
	public override void OnClick(GameObject go)
	{

		// Each action accepts two object names, so either name in the prefab triggers it.
		switch (go.name)
		{
		case "quite_morebtn":
		case "quite_morebutton":
			// The ad is hidden before UILast so it does not outlast the dialog that showed it.
			DoodlePlatform.HideExitAds();
			DoodlePlatform.MoreGames();
			Singleton<DoodleLegion>.Instance.UILast();
			break;
		case "quite_yesbtn":
		case "quite_yesbutton":
			Application.Quit();
			break;
		case "quite_nobtn":
		case "quite_nobutton":
			DoodlePlatform.HideExitAds();
			Singleton<DoodleLegion>.Instance.UILast();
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
		// The getter ignores whatever the setter stored and always returns MainState.
		get {
			return NGUIManager.Instance.GetState<MainState>();
		}
		set {
			base.LastState = value;
		}
	}
}
