/*
 * Holds one reward row keyed by id. It links a name and key to an item_id with a string value,
 * plus the int fields sample, weight, weight_change, min and max. Equals and DataId work through
 * id alone.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class RewardInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string key;

        [Column(Upgrade = true)]
        public string item_id;

        [Column(Upgrade = true)]
        public string value;

        [Column(Upgrade = true)]
        public int sample;

        [Column(Upgrade = true)]
        public int weight;

        [Column(Upgrade = true)]
        public int weight_change;

        [Column(Upgrade = true)]
        public int min;

        [Column(Upgrade = true)]
        public int max;


        public RewardInfo()
        {
        }

        /// <summary>
        /// obj must be a non-null RewardInfo, since the cast has no type check.
        /// </summary>
        public override bool Equals(object obj)
        {
            return id.Equals(((RewardInfo)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }

    }
}
