namespace SolleNix.Utils.Product
{
    /// <summary>
    /// Product whose drivers are meant; Unknown stands for all of them.
    /// </summary>
    public enum ProductType
    {
        Unknown
    }
}
