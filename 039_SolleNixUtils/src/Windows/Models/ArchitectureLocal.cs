namespace SolleNix.Utils.Windows.Models
{
    /// <summary>
    /// The OS architecture as the core API's library choice (DynamicDllUtils) names it.
    /// </summary>
    public enum ArchitectureLocal
    {
        UnknownLocal,
        X86_local,
        Arm_local,
        Arm_64_local
    }
}
