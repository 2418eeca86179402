/*
 * Holds one player level row keyed by id, with its level number, exp and exchange_id, plus an
 * is_rewarded flag that starts false.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class PlayerLevel : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public int level;

        [Column(Upgrade = true)]
        public int exp;

        [Column(Upgrade = true)]
        public string exchange_id;

        /// <summary>
        /// is_rewarded carries no Column attribute, unlike the Upgrade-marked fields around it.
        /// </summary>
        public bool is_rewarded =false;

        public PlayerLevel()
        {
        }

        public override bool Equals(object obj)
        {
            return id.Equals(((PlayerLevel)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }

    }
}
