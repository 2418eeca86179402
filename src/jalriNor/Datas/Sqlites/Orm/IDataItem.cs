namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A record known by its key.
    /// </summary>
    public interface IDataItem<T>
    {
        T DataId { get; set; }
    }
}
