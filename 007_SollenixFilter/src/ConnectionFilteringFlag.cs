namespace Sollenix.Filter
{
    /// <summary>
    /// Verdict for a network connection. Block, Bypass and FilterForce are written as they are into the
    /// driver's connection flag (NF_BLOCK, NF_ALLOW and NF_FILTER); Unknown means more data is needed.
    /// </summary>
    public enum ConnectionFilteringFlag
    {
        Unknown = -1,
        Bypass = 0,
        Block = 1,
        FilterForce = 2
    }
}
