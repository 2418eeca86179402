/*
 * Defines three serializable data rows (daily rewards, daily tasks and exchange entries), each
 * keyed by a string id marked as primary key, with the other stored fields flagged for upgrade.
 * Equality compares only the id. DailyTask needs Init called after its fields are loaded, to build
 * its condition expression. ExchangeInfo works out ownership from the item count in GameData.
 */
using System;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    [Serializable]
    public class DailyRewardInfo : IDataItem<string>
    {

        #region Auto Generate Code
        [Column(IsPrimaryKey = true)]
        public string id;
        [Column(Upgrade = true)]
        public string name;
        [Column(Upgrade = true)]
        public string reward_option;

        public override bool Equals(object obj)
        {
            // Compares ids only. An obj of another type throws InvalidCastException, and a null
            // obj throws NullReferenceException.
            return id.Equals(((DailyRewardInfo)obj).id);
        }
        #endregion

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}

namespace jalriNor.Excel
{
    [Serializable]
    public class DailyTask : IDataItem<string>
    {

        #region Auto Generate Code
        [Column(IsPrimaryKey = true)]
        public string id;
        [Column(Upgrade = true)]
        public int type;
        [Column(Upgrade = true)]
        public string name;
        [Column(Upgrade = true)]
        public string condition_key;
        [Column(Upgrade = true)]
        public string exchange_id;
        public bool is_rewarded;

        public override bool Equals(object obj)
        {
            return id.Equals(((DailyTask)obj).id);
        }
        #endregion

        [Column(Ignore = true)]
        public GameContextBoolExpression expression;

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Call this only after condition_key is populated, because the expression is resolved from
        /// it.
        /// </summary>
        public void Init()
        {
            expression = GameContextBoolExpression.Get(condition_key);
        }
    }
}

namespace jalriNor.Excel
{
    [Serializable]
    public class ExchangeInfo : IDataItem<string>
    {

        #region Auto Generate Code
        [Column(IsPrimaryKey = true)]
        public string id;
        [Column(Upgrade = true)]
        public string key;
        [Column(Upgrade = true)]
        public string exchange_id;
        [Column(Upgrade = true)]
        public int exchange_count;
        [Column(Upgrade = true)]
        public string description;
        [Column(Upgrade = true)]
        public string icon;

        public override bool Equals(object obj)
        {
            return id.Equals(((ExchangeInfo)obj).id);
        }
        #endregion

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }

        public bool IsOwned()
        {
            // Only exchange ids containing "Knife" are looked up; every other id reports not
            // owned. A matching id with item count 2 gives true, and with count 0 gives false.
            if (exchange_id.Contains("Knife"))
            {
                return GameData.Instance.GetItemInfo(exchange_id).count > 0; 
            }
            return false;
        }
    }
}
