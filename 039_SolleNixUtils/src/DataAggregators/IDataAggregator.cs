namespace SolleNix.Utils.DataAggregators
{
    /// <summary>
    /// Folds stored entries into coarser ones (the service's statistics: recent into daily, daily into weekly).
    /// </summary>
    public interface IDataAggregator
    {
        void Aggregate();
    }
}
