namespace SolleNix.Utils.Base.Product
{
    /// <summary>
    /// Product whose drivers an installer handles (SolleNixDriverInstaller: Sollenix; the VPN's
    /// drivers: Standalone).
    /// </summary>
    public enum ProductType
    {
        Sollenix,
        Standalone
    }
}
