/*
 * Fills each row of the daily reward list from a DailyRewardInfo. It looks up the row's exchange
 * entries, may swap the first one for the reward option's entry, then asks the shared daily
 * tracker for the row's state. Exactly one of three child groups (today, tomorrow, yestoday) is
 * turned on, and that group's icon, title and amount are set. Row 6 with two exchanges also fills
 * a second icon and amount.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Achievements;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.UI;
using jalriNor.Unity;

public class DailyAdapter : AbsListAdapter<DailyRewardInfo> {

	public override void ResetView(int index, GameObject view) {
		DailyRewardInfo dailyRewardInfo = GetItem(index);
		List<ExchangeInfo> exchangeInfos = GameData.Instance.GetExchangeInfos(dailyRewardInfo.id);
		// The row's primary reward is the first exchange for its id, so the list must hold at
		// least one entry.
		ExchangeInfo exchangeInfo = exchangeInfos[0];
		// When that reward is already owned and its exchange_id is not found in the
		// TMP_DAILY_REWARD pref string, the displayed reward switches to the first exchange of
		// reward_option.
		if (exchangeInfo.IsOwned() && !Singleton<GameContext>.Instance.GetKvPref<string>("TMP_DAILY_REWARD").Contains(exchangeInfo.exchange_id)) {
			exchangeInfo = GameData.Instance.GetExchangeInfos(dailyRewardInfo.reward_option)[0];
		}
		ItemInfo itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[0].exchange_id);
		// The state is looked up by the row index, not by the DailyRewardInfo id.
		AbsDaily.DailyState dailyState = SingletonScript<Global>.Instance.daily.GetDailyState(index);
		// A state outside these three cases leaves the view as it was.
		switch (dailyState) {
			case AbsDaily.DailyState.Unavailable:
				GetChild<UIWidget>(view, "dailyreward_today").gameObject.SetActiveRecursively(false);
				GetChild<UIWidget>(view, "dailyreward_tomorrow").gameObject.SetActiveRecursively(true);
				GetChild<UIWidget>(view, "dailyreward_yestoday").gameObject.SetActiveRecursively(false);

				NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_tomorrow/dailyreward_jian"), exchangeInfo.icon);
				GetChild<UILabel>(view, "dailyreward_tomorrow/dailyreward_title").text = dailyRewardInfo.name;
				GetChild<UILabel>(view, "dailyreward_tomorrow/dailyreward_num").text = exchangeInfo.description.ToString();

				// Only the seventh row (index 6) with exactly two exchanges fills the second icon
				// and amount. These always come from exchangeInfos[1] of the row's own id, even
				// when the first slot shows the swapped reward_option entry.
				if (index == 6 && exchangeInfos.Count == 2) {
					itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[1].exchange_id);
					NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_tomorrow/dailyreward_icon_gold1"), exchangeInfos[1].icon);
					GetChild<UILabel>(view, "dailyreward_tomorrow/dailyreward_num2").text = exchangeInfos[1].description.ToString();
				}

				break;
			case AbsDaily.DailyState.Available:
				GetChild<UIWidget>(view, "dailyreward_today").gameObject.SetActiveRecursively(true);
				GetChild<UIWidget>(view, "dailyreward_tomorrow").gameObject.SetActiveRecursively(false);
				GetChild<UIWidget>(view, "dailyreward_yestoday").gameObject.SetActiveRecursively(false);

				NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_today/dailyreward_jian"), exchangeInfo.icon);
				GetChild<UILabel>(view, "dailyreward_today/dailyreward_title").text = dailyRewardInfo.name;
				GetChild<UILabel>(view, "dailyreward_today/dailyreward_num").text = exchangeInfo.description.ToString();

				if (index == 6 && exchangeInfos.Count == 2) {
					itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[1].exchange_id);
					NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_today/dailyreward_icon_gold1"), exchangeInfos[1].icon);
					GetChild<UILabel>(view, "dailyreward_today/dailyreward_num2").text = exchangeInfos[1].description.ToString();
				}

				break;
			case AbsDaily.DailyState.Rewarded:
				GetChild<UIWidget>(view, "dailyreward_today").gameObject.SetActiveRecursively(false);
				GetChild<UIWidget>(view, "dailyreward_tomorrow").gameObject.SetActiveRecursively(false);
				GetChild<UIWidget>(view, "dailyreward_yestoday").gameObject.SetActiveRecursively(true);

				NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_yestoday/dailyreward_jian"), exchangeInfo.icon);
				GetChild<UILabel>(view, "dailyreward_yestoday/dailyreward_title").text = dailyRewardInfo.name;
				GetChild<UILabel>(view, "dailyreward_yestoday/dailyreward_num").text = exchangeInfo.description.ToString();

				if (index == 6 && exchangeInfos.Count == 2) {
					itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[1].exchange_id);
					NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_yestoday/dailyreward_icon_gold1"), exchangeInfos[1].icon);
					GetChild<UILabel>(view, "dailyreward_yestoday/dailyreward_num2").text = exchangeInfos[1].description.ToString();
				}

				break;
		}
	}
}
