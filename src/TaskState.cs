/*
 * Level and daily-task panel. Reset reads the player's exp and the current, next and next-knife
 * level rows from GameData, then fills the level label, count and bar. It shows the next level's
 * first reward, and the next knife unlock, only when those rows differ from the current one. It
 * then shows the next daily task: its place among the day's tasks, its progress capped at the
 * target, and a claim sprite. Pressing that sprite rewards the task through GameData and opens the
 * collect screen when the task was complete.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Legion.UI;

public class TaskState :  AbsNGUIPanelState{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;
	
	public override void Init ()
	{
		topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
		uiHolder = AddCompHolder(new NGUICompHolder("taskpanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));
		
	}
	
	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);
		// Unlike the other panels, this one shows the feature view instead of hiding it.
		DoodlePlatform.ShowFeatureview();
		ItemInfo itemInfoExp = GameData.Instance.GetItemInfo(GameData.ID_EXP);
		
		PlayerLevel levelCurrent = GameData.Instance.GetCurrentPlayerLevel();
		PlayerLevel levelNext = GameData.Instance.GetNextPlayerLevel();
		PlayerLevel levelNextKnife = GameData.Instance.GetNextKnifePlayerLevel();
		
		// The count shows total exp against the next level's exp, for example 180/250, while the
		// bar below shows progress within the level.
		uiHolder.GetComponent<UILabel>("task_level/task_progress/task_count").text = string.Format("{0}/{1}", itemInfoExp.count, levelNext.exp);
		// Level bar fraction, e.g. exp 180 between 100 and 250 gives 0.53; at the top level, where
		// current and next are the same row, the bar is full.
		uiHolder.GetComponent<UIStretch>("task_level/task_progress/task_progress").relativeSize.x = levelCurrent == levelNext ? 1f : (itemInfoExp.count - levelCurrent.exp) * 1.0f / (levelNext.exp - levelCurrent.exp);
		uiHolder.GetComponent<UILabel>("task_level/task_level").text =  "lv."+levelCurrent.level;
		if(levelCurrent != levelNext){
			
			// Only the first exchange of the next level is shown, so that list must not be empty.
			ExchangeInfo exchangeGold = GameData.Instance.GetExchangeInfos(levelNext.exchange_id)[0];
			
			uiHolder.GetChild("task_level/task_next").SetActiveRecursively(true);
			uiHolder.GetComponent<UILabel>("task_level/task_next/task_next_level").text = "lv."+levelNext.level+" unlock:";
			uiHolder.GetComponent<UILabel>("task_level/task_next/task_num_gold").text = exchangeGold.exchange_count.ToString();
			
			NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("task_level/task_next/task_icon_gold"), exchangeGold.icon);
		}else{
			uiHolder.GetChild("task_level/task_next").SetActiveRecursively(false);
		}
		
		// The knife row also needs a non-null next-knife level. When it equals the current row, no
		// further unlock is shown.
		if(levelCurrent != levelNextKnife && levelNextKnife != null){
			uiHolder.GetChild("task_level/task_knife").SetActiveRecursively(true);
			uiHolder.GetComponent<UILabel>("task_level/task_knife/task_knife_level").text = "lv."+levelNextKnife.level+" unlock:";
			NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("task_level/task_knife/task_knife_icon"), 
			                GameData.Instance.GetExchangeInfos(levelNextKnife.exchange_id)[0].icon);
		}else{
			uiHolder.GetChild("task_level/task_knife").SetActiveRecursively(false);
		}
		
		DailyTask task = GameData.Instance.GetNextDailyTask();
		List<ExchangeInfo> exchanges = GameData.Instance.GetExchangeInfos(task.exchange_id);
		int taskCount = GameData.Instance.GetRandomDailyTasks().Count;
		int rewarded = GameData.Instance.GetDailyTaskRewarded();
		// Progress comes from the context value named by the expression's first key, and the
		// target is parsed from its second value string. For example, a value of 7 against a
		// target of 5 shows 5/5 and a full bar.
		int complete = (int)Singleton<GameContext>.Instance.GetValue(task.expression.gameContextKeys[0]);
		int target = int.Parse( task.expression.values[1]);
		bool isComplete = task.expression.Value();
		bool isRewarded = task.is_rewarded;

		// The title counts the task in hand as rewarded+1, capped at the total. With 3 tasks, all
		// 3 rewarded, it shows 3/3 rather than 4/3.
		uiHolder.GetComponent<UILabel>("task_task/task_title").text = string.Format("DAILY TASKS ([ffff00]{0}/{1}[-])", Mathf.Min(rewarded+1, taskCount), taskCount);
		uiHolder.GetComponent<UILabel>("task_task/task_detail").text = task.name;
		uiHolder.GetComponent<UILabel>("task_task/task_progress/task_count").text = string.Format("{0}/{1}", Mathf.Min(complete, target), target);
		uiHolder.GetComponent<UIStretch>("task_task/task_progress/task_progress").relativeSize.x = Mathf.Min(complete, target) * 1.0f / target;
		
		if(exchanges != null && exchanges.Count >0){
			uiHolder.GetComponent<UILabel>("task_task/task_get/task_num_gold").text = exchanges[0].exchange_count.ToString();
			// The equipped sprite marks a claimable reward, and locked marks everything else,
			// including a task with no exchanges.
			uiHolder.GetComponent<UISprite>("task_task/task_get/task_get2").spriteName = (isComplete && !isRewarded)?("equipped"):("locked");
		}else{
			uiHolder.GetComponent<UISprite>("task_task/task_get/task_get2").spriteName = "locked";
		}
	}
	
	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
		case "task_get2":
			DailyTask task = GameData.Instance.GetNextDailyTask();
			bool isComplete = task.expression.Value();
			// RewardDailyTask runs before the completion check. The collect screen and the log
			// follow only when the task was complete and a reward list came back.
			List<ExchangeInfo> exchangeInfos = GameData.Instance.RewardDailyTask(task);
			if(isComplete && exchangeInfos != null){
				Singleton<DoodleLegion>.Instance.UINext<CollectState>("Daily Task", exchangeInfos);
				Singleton<FlurryLogger>.Instance.Daily_Task(task.id);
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
			// Always MainState, whatever the setter stored.
			return NGUIManager.Instance.GetState<MainState>();
		}
		set {
			base.LastState = value;
		}
	}
}
