namespace SolleNix.Utils.Product
{
    /// <summary>
    /// Product whose drivers are meant; Unknown stands for all of them. Free is the product the updater
    /// (Commons' CommonUpdateConfiguration) updates.
    /// </summary>
    public enum ProductType
    {
        Unknown,
        Free,
        // The product the service checks its own drivers for (DriverUtils.IsDebugDriver callers).
        Sollenix
    }
}
