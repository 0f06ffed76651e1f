namespace SolleNix.Utils.Windows
{
    /// <summary>
    /// Driver and service names of third-party products whose drivers conflict with the network
    /// driver (checked with RegistryUtils.IsDriverRegistered). The product names are not in the first
    /// commit: each stands as its own member name, so none of these products is detected.
    /// </summary>
    public static class KnownServiceNames
    {
        /// <summary>
        /// The registry key under which drivers and services are registered (the key
        /// RegistryUtils.IsDriverRegistered looks under), in RegistryMonitor's "HKEY_..." form.
        /// </summary>
        public const string RegistryName = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Services";

        public static class Avast
        {
            public const string AvastSpDriversDriver = nameof(AvastSpDriversDriver);
        }

        public static class BitDefender
        {
            public const string ProductName = nameof(ProductName);
            public const string AvcCore = nameof(AvcCore);
            public const string ClbBitdefHelper = nameof(ClbBitdefHelper);
            public const string ClbC0Helper = nameof(ClbC0Helper);
            public const string ClbEupHelper = nameof(ClbEupHelper);
            public const string ClbIsrvcBd = nameof(ClbIsrvcBd);
            public const string ClbIsrvcC0 = nameof(ClbIsrvcC0);
            public const string ClbThSc = nameof(ClbThSc);
            public const string ClbThScBd = nameof(ClbThScBd);
        }

        public static class DrWeb
        {
            public const string Office = nameof(Office);
            public const string SpOffice = nameof(SpOffice);
            public const string SpWeb = nameof(SpWeb);
            public const string SpWebService = nameof(SpWebService);
            public const string Web = nameof(Web);
        }

        public static class Kaspersky
        {
            public const string WfpDriverName = nameof(WfpDriverName);
        }

        public static class Warp
        {
            public const string WarpDriver = nameof(WarpDriver);
        }
    }
}
