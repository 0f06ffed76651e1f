namespace SolleNix.Utils.Base.Utils
{
    /// <summary>
    /// WMI class and property names the hardware identity is read from.
    /// </summary>
    public static class WmiConstants
    {
        public const string Win32ProcessorClassName = "Win32_Processor";

        public const string ProcessorUniqueIdProperty = "ProcessorId";

        public const string Win32BaseboardClassName = "Win32_BaseBoard";

        public const string BaseboardSerialNumberProperty = "SerialNumber";
    }
}
