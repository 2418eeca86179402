/*
 * Offer to continue a failed run. Reset shows the score passed as its only message and starts a
 * ten-second countdown. If this panel is still current when the countdown ends, the run is failed
 * and the playing state resumes, just as pressing no does. Pressing save goes through
 * GameData.SaveMe: on success the game revives with input briefly off, and otherwise the shop
 * opens. LastState returns null, so there is no default back target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class SaveMeState :  AbsNGUIPanelState{
	public NGUICompHolder uiHolder;

	public override void Init ()
	{
		uiHolder = AddCompHolder(new NGUICompHolder("savemepanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));
	}
	
	public override void Reset(params object[] messages)
	{
		uiHolder.Reset(messages);
		// The score is written only when exactly one message is passed, and that message must be a
		// boxed int. With any other count the label keeps its previous text.
		if(messages.Length == 1){
			uiHolder.GetComponent<UILabel>("saveme_score").text = ((int)messages[0]).ToString();
		}
		DoodlePlatform.HideFeatureview();
		// On the panel's own label, so the countdown stops when the offer is left.
		uiHolder.GetComponent<UILabel>("saveme_score").StartCoroutine(QuitSaveMeC());
	}

	// 等待10秒后退出界面
	IEnumerator QuitSaveMeC(){
		yield return new WaitForSeconds(10.0f);
		// The type check stops the countdown from failing the run once the player has already left
		// the panel.
		if(Singleton<DoodleLegion>.Instance.UICurrent() is SaveMeState){
			SingletonScript<GameManager>.Instance.Fail(true);
			Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
		}
	}

	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
		case "saveme_no":
			SingletonScript<GameManager>.Instance.Fail(true);
			Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
			break;
		case "saveme_save":
			if(GameData.Instance.SaveMe())
			{
				// Input stays off from before the state switch and revive until 0.1 seconds later,
				// when the delayed callback turns it back on.
				SingletonScript<GameManager>.Instance.currentGame.input.enabled = false;
				Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
				SingletonScript<GameManager>.Instance.SaveMe();
				// The logged amount of 100 is a fixed figure here, not read from the charge
				// itself.
				Singleton<FlurryLogger>.Instance.gold_Consume("SaveMe",100);
				SingletonScript<Handler>.Instance.HandleDelay(
					()=>{
						SingletonScript<GameManager>.Instance.currentGame.input.enabled = true;
					}
				, 0.1f );
			}else{
				Singleton<DoodleLegion>.Instance.UINext<ShopState>();
			}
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
			return null;
		}
		set {
			base.LastState = value;
		}
	}
}
