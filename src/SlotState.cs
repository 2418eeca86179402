/*
 * Slot machine that draws a knife. Reset takes an optional KnifeInfo: with one it shows the won
 * knife and the play button, and without one it shows the question-mark window. A pull animates
 * the handle and a stretch tween, locks the UI, and after 2.2 seconds either shows the new knife
 * or, for a duplicate, adds 40 gold and opens the collect screen. Once five duplicates are
 * counted, the next successful draw is replaced by ForceBuyNewKnife. Play makes the won knife the
 * default and starts the default game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Legion.UI;

public class SlotState :  AbsNGUIPanelState{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;
	public KnifeInfo knifeInfo;
	public TweenStretchRelative slotTween;

	/// <summary>
	/// Counts duplicate draws since the last forced draw. Reset leaves it alone, so the count
	/// carries across visits to this state.
	/// </summary>
	private int ownedCount = 0;

	public override void Init ()
	{
		topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
		uiHolder = AddCompHolder(new NGUICompHolder("slotpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
		
		// Frame 1 is the handle's resting pose.
		ShowSlotNum(1);
		
		slotTween = uiHolder.GetChild("slot_window/slot_wenhao/slot_wenhao").GetComponent<TweenStretchRelative>();
	}

	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);

		// Any message other than a KnifeInfo in the first slot throws on the cast.
		if(messages.Length > 0){
			knifeInfo = (KnifeInfo)messages[0];
		}else{
			knifeInfo = null;
		}
		// 动画完成
		if(knifeInfo != null){
			uiHolder.GetChild("slot_play").SetActiveRecursively(true);
			uiHolder.GetChild("slot_window/slot_knifeget").SetActiveRecursively(true);
			uiHolder.GetChild("slot_window/slot_wenhao").SetActiveRecursively(false);
		}else{
			uiHolder.GetChild("slot_play").SetActiveRecursively(false);
			uiHolder.GetChild("slot_window/slot_knifeget").SetActiveRecursively(false);
			uiHolder.GetChild("slot_window/slot_wenhao").SetActiveRecursively(true);
		}

		ShowSlotNum(1);
		// Reset, including the calls from the delayed callbacks, stops the tween, so the shake
		// ends when the result appears.
		slotTween.enabled = (false);

		DoodlePlatform.HideFeatureview();
	}
	
	public override void OnClick(GameObject go)
	{

		switch (go.name)
		{
		case "slot_bashou_btn":
		case "slot_bgbutton":
			// 播放摇一摇动画

			if(!GameData.Instance.AllKnifeOwned()){
				
				uiHolder.GetChild("slot_window/slot_knifeget").SetActiveRecursively(false);
				uiHolder.GetChild("slot_window/slot_wenhao").SetActiveRecursively(true);
				
				// The frame coroutine runs on the Handler singleton, not on this state.
				SingletonScript<Handler>.Instance.StartCoroutine(ShowSlotAction());
				slotTween.enabled = (true);
				uiHolder.GetChild("slot_play").SetActiveRecursively(false);
				
				// A null draw opens the shop instead of spinning.
				KnifeInfo knifeInfoNew = GameData.Instance.BuyNewKnife();
				if (knifeInfoNew != null) {
					
					if(ownedCount >= 5){
						ownedCount = 0;
						knifeInfoNew = GameData.Instance.ForceBuyNewKnife();
					}
					SingletonScript<SoundManager>.Instance.PlayEffect("slot", false);
					// The UI stays locked for the 2.2-second spin. Each delayed callback unlocks
					// it before calling Reset.
					SingletonScript<NGUIManager>.Instance.IsLocked = (true);
					
					uiHolder.GetComponent<TweenAnchor>("slot_window").enabled = (true);
					// A drawn knife that is already owned counts toward the forced draw.
					if (knifeInfoNew.IsOwned()) {
						ownedCount ++;
						// 拥有 没有更新刀的ID
						SingletonScript<Handler>.Instance.HandleDelay(()=>{
							uiHolder.GetComponent<TweenAnchor>("slot_window").enabled = (false);
							SingletonScript<NGUIManager>.Instance.IsLocked = (false);
							// Reset with no message returns the window to the question mark before
							// the gold reward opens.
							Reset();
							
							// This ItemInfo only carries the display for CollectState; the 40 gold
							// itself is added through UpdateItemInfo.
							ItemInfo itemInfo = new ItemInfo();
							itemInfo.icon = "UI/all.icon_gold6";
							itemInfo.count = 40;
							GameData.Instance.UpdateItemInfo(GameData.ID_GOLD,40);
							
							Singleton<DoodleLegion>.Instance.UINext<CollectState>("Slot",itemInfo);
						},2.2f);
					}else {
						SingletonScript<Handler>.Instance.HandleDelay(()=>{
							uiHolder.GetComponent<TweenAnchor>("slot_window").enabled = (false);
							SingletonScript<NGUIManager>.Instance.IsLocked = (false);
							// Reset with the new knife sets knifeInfo, so the icon below reads the
							// drawn knife.
							Reset(knifeInfoNew);
							
							GameData.Instance.UpdateItemInfo(knifeInfoNew.ID, 1);
							NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("slot_window/slot_knifeget/slot_knifeicon"), knifeInfo.Icon());
							
						},2.2f);
						
						Singleton<FlurryLogger>.Instance.Knife_Collection(knifeInfoNew.ID);
					}
					// Logs 100 gold for every successful draw, duplicate or not.
					Singleton<FlurryLogger>.Instance.gold_Consume("Slot",100);
				} else {
					Singleton<DoodleLegion>.Instance.UINext<ShopState>();
				}
				
			}else{
				DoodlePlatform.Toast("All knives are unlocked!");
			}
			break;
		case "slot_play":
			Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
			// The won knife becomes the default before ChangeGame starts the context's default
			// game index. The button is only active after a win, when knifeInfo is set.
			Singleton<GameContext>.Instance.default_knife_id = knifeInfo.ID;
			SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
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

	/// <summary>
	/// Shows one pair of handle sprites: 1 shows bashou and bashou2, 2 shows bashou3 and bashou4,
	/// and 3 shows bashou5 and bashou6. Any other number hides all six.
	/// </summary>
	void ShowSlotNum(int num)
	{
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou").SetActiveRecursively(num == 1);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou2").SetActiveRecursively(num == 1);
		
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou3").SetActiveRecursively(num == 2);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou4").SetActiveRecursively(num == 2);
		
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou5").SetActiveRecursively(num == 3);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou6").SetActiveRecursively(num == 3);
		
	}
	
	/// <summary>
	/// Steps the handle through frames 2, 3 and back to 1 at 0.1-second intervals, about 0.3
	/// seconds in all.
	/// </summary>
	IEnumerator ShowSlotAction()
	{
		yield return new WaitForSeconds(0.1f);
		ShowSlotNum(2);
		yield return new WaitForSeconds(0.1f);
		ShowSlotNum(3);
		yield return new WaitForSeconds(0.1f);
		ShowSlotNum(1);
	}
}
