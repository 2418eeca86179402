/*
 * Holds one row of the knife level table, keyed by id, giving a level number and its exp
 * threshold; KnifeInfo reads these thresholds to measure upgrade progress.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class KnifeLevel : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public int level;

        [Column(Upgrade = true)]
        public int exp;


        public KnifeLevel()
        {
        }

        public override bool Equals(object obj)
        {
            return id.Equals(((KnifeLevel)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }

    }
}
