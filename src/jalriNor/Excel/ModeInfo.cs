/*
 * Holds one mode row keyed by id with that mode's tuning values. Apart from count, JumpTime and
 * FruitTime, every setting comes as a paired minimum and maximum. The pairs cover Y, food speed,
 * index, bomb count, jump size, jump range, jump target, fruit count, fruit start and fruit end.
 * Equals and DataId both work through id alone.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
namespace jalriNor.Excel
{

    [Serializable]
    public class ModeInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public int count;

        [Column(Upgrade = true)]
        public float Y_min;

        [Column(Upgrade = true)]
        public float Y_max;

        [Column(Upgrade = true)]
        public float FoodSpeed_Min;

        [Column(Upgrade = true)]
        public float FoodSpeed_Max;

        [Column(Upgrade = true)]
        public int Index_min;

        [Column(Upgrade = true)]
        public int Index_max;

        [Column(Upgrade = true)]
        public int BombCount_Min;

        [Column(Upgrade = true)]
        public int BombCount_Max;

        [Column(Upgrade = true)]
        public float JumpSizeX_Min;

        [Column(Upgrade = true)]
        public float JumpSizeX_Max;

        [Column(Upgrade = true)]
        public float JumpSizeY_Min;

        [Column(Upgrade = true)]
        public float JumpSizeY_Max;

        [Column(Upgrade = true)]
        public float JumpRangeX_Min;

        [Column(Upgrade = true)]
        public float JumpRangeX_Max;

        [Column(Upgrade = true)]
        public float JumpRangeY_Min;

        [Column(Upgrade = true)]
        public float JumpRangeY_Max;

        [Column(Upgrade = true)]
        public float JumpToX_Min;

        [Column(Upgrade = true)]
        public float JumpToX_Max;

        [Column(Upgrade = true)]
        public float JumpToY_Min;

        [Column(Upgrade = true)]
        public float JumpToY_Max;

        /// <summary>
        /// JumpTime and FruitTime are single ints with no min/max pair.
        /// </summary>
        [Column(Upgrade = true)]
        public int JumpTime;

        [Column(Upgrade = true)]
        public int FruitCount_Min;

        [Column(Upgrade = true)]
        public int FruitCount_Max;

        [Column(Upgrade = true)]
        public float FruitFrom_Min;

        [Column(Upgrade = true)]
        public float FruitFrom_Max;

        [Column(Upgrade = true)]
        public float FruitTo_Min;

        [Column(Upgrade = true)]
        public float FruitTo_Max;

        [Column(Upgrade = true)]
        public int FruitTime;


        public ModeInfo()
        {
        }

        /// <summary>
        /// Matches rows by id only; obj must be a non-null ModeInfo because it is cast without a
        /// type check.
        /// </summary>
        public override bool Equals(object obj)
        {
            return id.Equals(((ModeInfo)obj).id);
        }

        /// <summary>
        /// Exposes id as the IDataItem key, and Ignore keeps this mirror of id from being mapped as
        /// a column of its own.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }

    }
}
