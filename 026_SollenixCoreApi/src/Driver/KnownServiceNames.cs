namespace Sollenix.CoreApi.Driver
{
    /// <summary>
    /// The driver services that <see cref="DriverManagementService"/> looks for under the services registry key,
    /// written from its calls. The key is the one the first commit's older driver monitors watch. The third-party
    /// service names are not in the first commit: each stands under its own name (no such service exists, so
    /// that product reads as not installed).
    /// </summary>
    public static class KnownServiceNames
    {
        public const string RegistryName = @"HKLM\SYSTEM\ControlSet001\services\";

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

        public static class Warp
        {
            public const string WarpDriver = nameof(WarpDriver);
        }

        public static class Kaspersky
        {
            public const string WfpDriverName = nameof(WfpDriverName);
        }

        public static class DrWeb
        {
            public const string Office = nameof(Office);
            public const string SpOffice = nameof(SpOffice);
            public const string SpWeb = nameof(SpWeb);
            public const string SpWebService = nameof(SpWebService);
            public const string Web = nameof(Web);
        }
    }
}
