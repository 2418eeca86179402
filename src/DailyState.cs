/*
 * Runs the daily reward screen. Init binds a top bar and the reward panel and registers a
 * per-frame Update, which Destroy removes again. Update shows either the session gift countdown or
 * the get sprite, depending on GameSession availability. Reset hands the daily reward table to the
 * DailyAdapter on the panel. Clicks either claim the session gift or a day's reward, and both open
 * CollectState with the result.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion.UI;
using jalriNor.Unity;

public class DailyState : AbsNGUIPanelState {

	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;
	public UILabel giftTime;
	public UISprite giftUs;

	public override void Init() {
		this.topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));

		this.uiHolder = AddCompHolder(new NGUICompHolder("dailyrewardpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));

		SingletonScript<Handler>.Instance.AddUpdateAction(Update);

		this.giftTime = uiHolder.GetComponent<UILabel>("dailyreward_session_reward/dailyreward_time");
		this.giftUs = uiHolder.GetComponent<UISprite>("dailyreward_session_reward/dailyreward_get");
	}

	public override void Destroy() {
		base.Destroy();

		SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
	}

	/// <summary>
	/// Each frame exactly one of the countdown label and the get sprite is enabled; the text is
	/// refreshed only while the gift is not yet available.
	/// </summary>
	void Update() {
		if (SingletonScript<GameSession>.Instance.IsAvaible()) {
			giftTime.enabled = false;
			giftUs.enabled = true;
		} else {
			giftTime.enabled = true;
			giftUs.enabled = false;
			giftTime.text = SingletonScript<GameSession>.Instance.GetTimeLeftStr();
		}
	}

	public override void Reset(params object[] messages) {
		this.topBarHolder.Reset(messages);
		this.uiHolder.Reset(messages);

		DoodlePlatform.ShowFeatureview();

		// Adapter
		DailyAdapter adapter = uiHolder.go.GetComponent<DailyAdapter>();
		adapter.Items = GameData.Instance.GetDailyRewardInfos();
		adapter.Reset();
	}

	public override void OnClick(GameObject go) {
		switch (go.name) {
			// Session
			case "dailyreward_get":
				// A click while the session gift is unavailable does nothing, and a null result
				// from Reward opens no panel.
				if (SingletonScript<GameSession>.Instance.IsAvaible()) {
					ItemInfo itemInfo = SingletonScript<GameSession>.Instance.Reward();
					if (itemInfo != null) {
						Singleton<DoodleLegion>.Instance.UINext<CollectState>("Game Time Rewards", itemInfo);
					}
				}
				break;

			// Daily
			case "dailyreward_today":
				int index = -1;
				// The day comes from the grandparent's name: DailyRewardInfo000 to
				// DailyRewardInfo006 map to 0 to 6. Any other name leaves -1 and skips the claim.
				switch (go.transform.parent.parent.name) {
					case "DailyRewardInfo000":
						index = 0;
						break;
					case "DailyRewardInfo001":
						index = 1;
						break;
					case "DailyRewardInfo002":
						index = 2;
						break;
					case "DailyRewardInfo003":
						index = 3;
						break;
					case "DailyRewardInfo004":
						index = 4;
						break;
					case "DailyRewardInfo005":
						index = 5;
						break;
					case "DailyRewardInfo006":
						index = 6;
						break;
				}
				if (index >= 0) {
					DailyRewardInfo dailyRewardInfo = GameData.Instance.GetDailyRewardInfo(index);
					// The exchange list is fetched before RewardOne records the claim, and it is
					// then passed to CollectState as its message list.
					List<ExchangeInfo> exchangeInfos = GameData.Instance.GetRewardExchangeInfos(dailyRewardInfo.id, dailyRewardInfo.reward_option);
					SingletonScript<Global>.Instance.daily.RewardOne(index);
					Singleton<DoodleLegion>.Instance.UINext<CollectState>("Daily Rewards", exchangeInfos);
				}
				break;
		}
	}

	public override void OnDrag(GameObject go, Vector2 delta) {
	}

	public override void OnPress(GameObject go, bool pressed) {
	}

	public override void OnHover(GameObject go, bool isOver) {
	}
}
