using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.Orm.Generators
{
    /// <summary>
    /// Describes a set of data tables (the records' code is generated from the spreadsheets).
    /// </summary>
    public abstract class Generator
    {
        public abstract List<GenerateInfo> GetGenerateInfos();
    }

    /// <summary>
    /// One generated table's description.
    /// </summary>
    public class GenerateInfo
    {
    }
}
