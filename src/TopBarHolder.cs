/*
 * Top bar shared by several panels, showing the gold count, the level label and exp bar, and the
 * back, settings, shop and task buttons. The constructor registers OnItemInfo for ItemInfo events,
 * so gold and exp updates refresh the bar while the holder lives, and Destroy unregisters it.
 * Reset pulls the current gold and exp once and switches to the back button.
 */
using UnityEngine;
using System;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Excel;
using jalriNor.Legion.UI;

public class TopBarHolder : NGUICompHolder{
	
	public UILabel goldLabel;
	public UILabel expLabel;
	public UIStretch expStretch;
	
	public TopBarHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize):
	base(prefabName, relativeOffset, relativeSize) {
		// This must be balanced by the unregister in Destroy, or the handler keeps receiving
		// events for a removed bar.
		Singleton<DoodleLegion>.Instance.EventRegister<ItemInfo>(OnItemInfo);
		
		goldLabel = GetComponent<UILabel>("main_page_gold/main_page_num_gold");
		expLabel = GetComponent<UILabel>("main_level_progress/main_level_count");
		expStretch = GetComponent<UIStretch>("main_level_progress/main_level_progress");
	}
	
	public override void Destroy ()
	{
		base.Destroy ();
		Singleton<DoodleLegion>.Instance.EventUnregister<ItemInfo>(OnItemInfo);
	}
	
	void OnItemInfo(ItemInfo itemInfo){
		// Events for any other item id change nothing.
		if (itemInfo.ID.Equals(GameData.ID_GOLD)) {
			goldLabel.text = itemInfo.count.ToString();
		}else if(itemInfo.ID.Equals(GameData.ID_EXP)){
			PlayerLevel levelCurrent = GameData.Instance.GetCurrentPlayerLevel();
			PlayerLevel levelNext = GameData.Instance.GetNextPlayerLevel();
			
			expLabel.text = "Lv."+levelCurrent.level;
			// Fraction of the current level, e.g. 180 exp between 100 and 250 gives 0.53; at the
			// top level, where current and next are the same row, the bar is full.
			expStretch.relativeSize.x = levelCurrent == levelNext ? 1f : (itemInfo.count - levelCurrent.exp)*1.0f/(levelNext.exp - levelCurrent.exp);
		}
	}
	
	public override void Reset(params object[] messages){
		OnItemInfo(GameData.Instance.GetItemInfo(GameData.ID_GOLD));
		OnItemInfo(GameData.Instance.GetItemInfo(GameData.ID_EXP));
		
		// Reset always shows back and hides settings, so a panel that wants settings must call
		// ShowBack(false) after Reset.
		ShowBack(true);
	}
	
	public void ShowBack(bool showBack){
		if (showBack) {
			GetChild("main_page_back").SetActiveRecursively(true);
			GetChild("main_page_setting").SetActiveRecursively(false);
		} else {
			GetChild("main_page_back").SetActiveRecursively(false);
			GetChild("main_page_setting").SetActiveRecursively(true);
		}
	}
	
	public override void OnClick(GameObject go)
	{
		switch (go.name) {
		// The add button opens the shop from any panel that carries this bar.
		case "main_page_addbutton":
			Singleton<DoodleLegion>.Instance.UINext<ShopState>();
			break;
		case "main_page_back":
			Singleton<DoodleLegion>.Instance.UILast();
			break;
		case "main_page_setting":
			Singleton<DoodleLegion>.Instance.UINext<OptionState>();
			break;
		// Both the bar and its background open the task panel.
		case "main_level_progress":
		case "main_level_progress_bg":
			Singleton<DoodleLegion>.Instance.UINext<TaskState>();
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
}
