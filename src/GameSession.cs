using UnityEngine;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// The session gift: after a row's session_time seconds of play its reward_count of reward_id is
/// given, then the next row's time starts; the last row repeats.
/// </summary>
public class GameSession : SingletonScript<GameSession>
{
	private int index;
	private float startTime = -1f;

	private SessionRewardInfo Current()
	{
		var rows = GameData.Instance.SelectAll<SessionRewardInfo>();
		return rows[Mathf.Min(index, rows.Count - 1)];
	}

	private float TimeLeft()
	{
		if (startTime < 0) {
			startTime = Time.realtimeSinceStartup;
		}
		return Current().session_time - (Time.realtimeSinceStartup - startTime);
	}

	public bool IsAvaible()
	{
		return TimeLeft() <= 0;
	}

	/// <summary>
	/// The time until the gift as mm:ss.
	/// </summary>
	public string GetTimeLeftStr()
	{
		int seconds = Mathf.Max(0, Mathf.CeilToInt(TimeLeft()));
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	/// <summary>
	/// Gives the gift when it is due and returns what was given (its item's icon, the count);
	/// null when it is not due.
	/// </summary>
	public ItemInfo Reward()
	{
		if (!IsAvaible()) {
			return null;
		}
		SessionRewardInfo info = Current();
		GameData.Instance.UpdateItemInfo(info.reward_id, info.reward_count);
		index++;
		startTime = Time.realtimeSinceStartup;
		ItemInfo itemInfo = new ItemInfo();
		itemInfo.icon = GameData.Instance.GetItemInfo(info.reward_id).icon;
		itemInfo.count = info.reward_count;
		return itemInfo;
	}
}
