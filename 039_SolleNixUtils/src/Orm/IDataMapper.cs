namespace SolleNix.Utils.Orm
{
    /// <summary>
    /// The table-wide operations of a data mapper, for callers that don't know its row type.
    /// </summary>
    public interface IDataMapper
    {
        void DeleteAll();

        void Vacuum();
    }
}
