namespace SolleNix.Utils.Network
{
    /// <summary>
    /// Which table GetExtendedTcpTable returns (iprtrmib.h TCP_TABLE_CLASS).
    /// </summary>
    public enum TcpTableType
    {
        BasicListener,
        BasicConnections,
        BasicAll,
        OwnerPidListener,
        OwnerPidConnections,
        OwnerPidAll,
        OwnerModuleListener,
        OwnerModuleConnections,
        OwnerModuleAll
    }
}
