/*
 * Holds one gold purchase row keyed by id: a string price_dollars, the gold count, icon,
 * description and an adfree flag. Equals casts obj to Gold and compares id alone, so obj must be a
 * non-null Gold.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class Gold : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string price_dollars;

        [Column(Upgrade = true)]
        public int count;

        [Column(Upgrade = true)]
        public string icon;

        [Column(Upgrade = true)]
        public string description;

        [Column(Upgrade = true)]
        public bool adfree;


        public Gold()
        {
        }

        public override bool Equals(object obj)
        {
            return id.Equals(((Gold)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }

    }
}
