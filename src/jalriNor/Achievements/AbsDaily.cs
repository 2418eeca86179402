using System;
using System.Globalization;
using UnityEngine;

namespace jalriNor.Achievements
{
    /// <summary>
    /// A cycle of daily rewards: a state per day and the date of the last opened day, both kept in
    /// PlayerPrefs across runs (keys prefixed with the subclass's name).
    /// </summary>
    public abstract class AbsDaily
    {
        public enum DailyState
        {
            Unavailable,
            Available,
            Rewarded
        }

        public abstract int GetDayCount();

        public abstract void OnReward(int dayIndex);

        private string Key(string name)
        {
            return GetType().Name + "." + name;
        }

        /// <summary>
        /// The stored date, or fallback when none is stored.
        /// </summary>
        public DateTime GetLastDateTime(DateTime fallback)
        {
            string s = PlayerPrefs.GetString(Key("last"), string.Empty);
            return s.Length == 0 ? fallback : DateTime.FromBinary(long.Parse(s, CultureInfo.InvariantCulture));
        }

        public void SetLastDateTime(DateTime time)
        {
            PlayerPrefs.SetString(Key("last"), time.ToBinary().ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }

        public DailyState GetDailyState(int dayIndex)
        {
            return (DailyState)PlayerPrefs.GetInt(Key("day" + dayIndex), (int)DailyState.Unavailable);
        }

        public void SetDailyState(int dayIndex, DailyState state)
        {
            PlayerPrefs.SetInt(Key("day" + dayIndex), (int)state);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Every day back to Unavailable.
        /// </summary>
        public void ClearDailyStates()
        {
            for (int i = 0; i < GetDayCount(); i++)
            {
                SetDailyState(i, DailyState.Unavailable);
            }
        }

        /// <summary>
        /// The highest day whose reward was taken, -1 when none.
        /// </summary>
        public int GetLastRewardedDay()
        {
            for (int i = GetDayCount() - 1; i >= 0; i--)
            {
                if (GetDailyState(i) == DailyState.Rewarded)
                {
                    return i;
                }
            }
            return -1;
        }

        public int GetAvailableDayCount()
        {
            int count = 0;
            for (int i = 0; i < GetDayCount(); i++)
            {
                if (GetDailyState(i) == DailyState.Available)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Marks an Available day Rewarded and calls OnReward for it; any other day is left as it is.
        /// </summary>
        public void RewardOne(int dayIndex)
        {
            if (GetDailyState(dayIndex) == DailyState.Available)
            {
                SetDailyState(dayIndex, DailyState.Rewarded);
                OnReward(dayIndex);
            }
        }
    }
}
