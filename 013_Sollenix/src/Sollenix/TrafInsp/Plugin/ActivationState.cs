namespace Licensing
{
    /// <summary>
    /// Activation state kept by ActivationManager; numbered as the older ActivateMode (None, Trial, Demo, Full),
    /// whose value the gateway reads from the licence XML.
    /// </summary>
    internal enum ActivationState
    {
        NotActivated,

        Trial,

        Expired,

        Activated
    }

    /// <summary>
    /// Activation attribute ids that the gateway's IActivate answers (the ids Activate.cs reads).
    /// </summary>
    internal static class LicXmlAttrKey
    {
        internal const string Days = "2.5.4.1000.14";

        internal const string Users = "2.5.4.1000.15";

        internal const string Trial = "2.5.4.1000.16";
    }
}
