/*
 * Holds one session reward row keyed by id, pairing an int session_time with a reward_id and
 * reward_count. Equals compares id alone, and DataId exposes id as the IDataItem key.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class SessionRewardInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public int session_time;

        [Column(Upgrade = true)]
        public string reward_id;

        [Column(Upgrade = true)]
        public int reward_count;


        public SessionRewardInfo()
        {
        }

        public override bool Equals(object obj)
        {
            return id.Equals(((SessionRewardInfo)obj).id);
        }

        /// <summary>
        /// Ignore keeps this property, a mirror of id, out of the column mapping.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }

    }
}
