/*
 * Holds one item row keyed by ID, with name, icon, tips, a count_limit and a price given as
 * price_id plus price_count. KnifeInfo reads count for ownership, price_id for gold purchase and
 * icon for display.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class ItemInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string ID;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string icon;

        /// <summary>
        /// count starts at 0 and carries no Column attribute, unlike the Upgrade-marked fields.
        /// </summary>
        public int count = 0;

        [Column(Upgrade = true)]
        public int count_limit;

        [Column(Upgrade = true)]
        public string tips;

        [Column(Upgrade = true)]
        public string price_id;

        [Column(Upgrade = true)]
        public int price_count;


        public ItemInfo()
        {
        }

        public override bool Equals(object obj)
        {
            return ID.Equals(((ItemInfo)obj).ID);
        }

        [Column(Ignore = true)]
        public virtual string DataId { get { return ID; } set { ID = value; } }

    }
}
