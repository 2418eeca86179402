/*
 * Generator subclass that returns null from GetGenerateInfos and reports 5 from the virtual
 * GetVersion, which subclasses can override.
 */
using System.Collections.Generic;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm.Generators;
namespace jalriNor.Excel
{
    public class KnifeGenerator : Generator
    {

        public override List<GenerateInfo> GetGenerateInfos()
        {
            return null;
        }

        public virtual int GetVersion()
        {
            return 5;
        }


    }
}
