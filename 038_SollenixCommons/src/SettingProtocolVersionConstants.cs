namespace Sollenix.Commons
{
    /// <summary>
    /// The settings archives' protocol versions (031 ProtocolV1Migration); the value is written from the name.
    /// </summary>
    public static class SettingProtocolVersionConstants
    {
        public const string ProtocolVersion1 = "1";
    }
}
