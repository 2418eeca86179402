/*
 * Runs a seven-day daily reward cycle from a server timestamp. FromServer compares that moment
 * with the stored last date, then continues, restarts or keeps the unlocked day and reports
 * whether the daily screen should show. Each continue or restart also clears daily-task and ad
 * state through ResetDailyAssociate. OnReward grants a claimed day through GameData and logs it.
 */
using System;
using jalriNor.Achievements;
public class Daily : AbsDaily
{

    public bool show = false;

    public Daily()
    {
    }

    /// <summary>
    /// Day indices run from 0 to 6, and reaching this count wraps the cycle back to day 0.
    /// </summary>
    public override int GetDayCount()
    {
        return 7;
    }

    public override void OnReward(int dayIndex)
    {
        GameData.Instance.RewardDaily(dayIndex);

        FlurryLogger.Instance.Daily_Reward(dayIndex.ToString());
    }

    /**
     * return: 是否需要弹出Daily界面
     * */
    public bool FromServer(long seconds)
    {
        show = false;
        System.DateTime serverD = TimeProvider.sFromTime.AddSeconds(seconds);
        System.DateTime yesterdayD = TimeProvider.sFromTime.AddSeconds(seconds - TimeProvider.sOneDaySeconds);

        DateTime todayD = new DateTime(serverD.Year, serverD.Month, serverD.Day, 0, 0, 0);
        DateTime yD = new DateTime(yesterdayD.Year, yesterdayD.Month, yesterdayD.Day, 0, 0, 0);

        TimeSpan sub = serverD - GetLastDateTime(yD);
        // TotalDays is truncated, and the stored date is always a midnight. So stored day N and a
        // server time of day N+1 at 10:00 give 1.4 days, which becomes 1 and continues the streak,
        // while day N+2 gives 2 and restarts at day 0.
        if ((int)sub.TotalDays == 1)
        { //连续领取
            int nextDay = GetLastRewardedDay() + 1;
            if (nextDay >= GetDayCount())
            {
                ClearDailyStates();
                SetDailyState(0,DailyState.Available);
				GameContext.Instance.SetKvPref("TMP_DAILY_REWARD", string.Empty);
                ResetDailyAssociate();
            }
            else
            {
                SetDailyState(nextDay, DailyState.Available);
                ResetDailyAssociate();
            }
            show = true;
            SetLastDateTime(todayD);
        }
        else if ((int)sub.TotalDays > 1)
        {
            ClearDailyStates();
            SetDailyState(0,DailyState.Available);
			GameContext.Instance.SetKvPref("TMP_DAILY_REWARD", string.Empty);
            show = true;
            SetLastDateTime(todayD);

            ResetDailyAssociate();
        }
        else
        {
            if (GetAvailableDayCount() >= 1)
            {
                show = true;
            }
        }

        return show;
    }

    private void ResetDailyAssociate()
    {
		GameContext.Instance.DailyReset ();
		GameContext.Instance.SetKvPref("TMP_DAILY_TASK", string.Empty);
		UnityAdsHelper.Instance.Reset ();
    }


}
