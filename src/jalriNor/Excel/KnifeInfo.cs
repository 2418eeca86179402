/*
 * Holds one knife row keyed by ID and derives its upgrade state from other tables. score_rate is
 * used as the knife's level and current_exp as its experience; both are matched against GameData's
 * KnifeLevel entries to give thresholds and progress. Ownership and price currency come from the
 * ItemInfo row with the same ID, the equipped check from GameContext's default knife ID, and the
 * upgrade cost from a stored upgrade count.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using UnityEngine;

namespace jalriNor.Excel
{
    [Serializable]
    public class KnifeInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string ID;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string model_id;
       
        [Column(Upgrade = true)]
        public int weight;
        public int score_rate; 

        [Column(Upgrade = true)]
        public bool is_collection;
       
        [Column(Upgrade = true)]
        public int rotate_speed;

        [Column(Upgrade = true)]
        public int corner_left;

        [Column(Upgrade = true)]
        public int corner_right;

        [Column(Upgrade = true)]
        public int knife_order;

        [Column(Upgrade = true)]
        public string tag;

        [Column(Upgrade = true)]
        public int upgrade_lmt;

        public int current_exp = 0;

        public KnifeInfo()
        {
        }

        private static  Color sRed = new Color(1f, 0.4f, 0.4f);
        private static  Color sYellow = new Color(1f, 0.75f, 0f);
        private static  Color sGreen = new Color(0.8f, 0.9f, 0.2f);
        private static Color sBlue = new Color(0.62352943f, 0.84705883f, 1f);

        public override bool Equals(object obj)
        {
            return ID.Equals(((KnifeInfo)obj).ID);
        }

        [Column(Ignore = true)]
        public virtual string DataId { get { return ID; } set { ID = value; } }

        public bool IsScoreRateMax()
        {
            return score_rate >= upgrade_lmt;
        }

        public bool IsScoreRateMid()
        {
            return ScoreRateProgress() < 0.5f;
        }

        public bool IsScoreRateLow()
        {
            return ScoreRateProgress() < 0.5f;
        }

        /// <summary>
        /// Gives the fraction of the way from the current level's exp threshold to the next. With
        /// thresholds 100 and 200 and current_exp 150, it returns 0.5. At the cap both lookups use
        /// upgrade_lmt, so the gap is zero and the result stays 1. The 1.0f forces float division.
        /// </summary>
        public float ScoreRateProgress()
        {
            KnifeLevel current_level = GetCurrentLevel();
            KnifeLevel next_level = GetNextLevel();

            float progress = 1;

            if(next_level.exp - current_level.exp != 0)
            {
                progress = (current_exp - current_level.exp*1.0f) / (next_level.exp - current_level.exp);
            }

            return progress;
        }

        public KnifeLevel GetCurrentLevel()
        {
            return GameData.Instance.GetKnifeLevelByLevel(score_rate);
        }

        public KnifeLevel GetNextLevel()
        {
            // Mathf.Min holds the lookup at upgrade_lmt so no level past the cap is requested.
            return GameData.Instance.GetKnifeLevelByLevel(Mathf.Min(score_rate+1, upgrade_lmt));
        }

        public int GetExpCurrent()
        {
            KnifeLevel current_level = GetCurrentLevel();

            // Raises current_exp to at least the current threshold, so 80 against a threshold of
            // 100 gives 100.
            return Math.Max(current_exp, current_level.exp);
        }

        public int GetExpNext()
        {
            KnifeLevel next_level = GetNextLevel();

            // Caps current_exp at the next threshold, so 250 against a threshold of 200 gives 200.
            return Math.Min(current_exp, next_level.exp);
        }

        public static Color ScoreRateProgressColor(float v)
        {
            return sBlue;
        }
              
        /// <summary>
        /// The first three upgrades, counted in the TMP_UPGRADE pref, are free. After that the cost
        /// is the level plus 3, so level 2 costs 5.
        /// </summary>
        public int GetGoldCost()
        {
            int count = GameContext.Instance.GetKvPref("TMP_UPGRADE", 0);

            if(count < 3)
            {
                return 0;
            }

            return score_rate + 3;
        }

        public bool IsEquiped()
        {
            return ID.Equals(GameContext.Instance.default_knife_id);
        }

        /// <summary>
        /// A knife is owned when its ItemInfo count is above zero; a missing ItemInfo row counts as
        /// not owned.
        /// </summary>
        public bool IsOwned()
        {
            ItemInfo item_info= GameData.Instance.GetItemInfo(ID);

            if (item_info != null)
            {
                return item_info.count > 0;
            }

            return false;
        }

        public bool IsAvailable()
        {
            ItemInfo item_info = GameData.Instance.GetItemInfo(ID);

            if (item_info != null)
            {
               return item_info.price_id.Equals(GameData.ID_GOLD);
            }

            return false;
        }

        /// <summary>
        /// Unlike IsOwned and IsAvailable, this needs an ItemInfo row for ID to exist.
        /// </summary>
        public string Icon()
        {
            return GameData.Instance.GetItemInfo(ID).icon;
        }

    }
}
