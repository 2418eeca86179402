/*
 * Holds one key-value pair with key as primary key; Equals returns false for null or non-DbInfo
 * arguments and otherwise compares key alone.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class DbInfo
    {
        [Column(IsPrimaryKey = true)]
        public string key;

        public string value;


        public DbInfo()
        {
        }

        public override bool Equals(object obj)
        {
            if ((obj != null) && (obj is DbInfo))
            {
                return key.Equals(((DbInfo)obj).key);
            }
            return false;
        }

    }
}
