namespace Sollenix.Core.Tools.Driver
{
    /// <summary>
    /// Network driver type the tools install: the "wfp" and "tdi" arguments of /drv_install.
    /// </summary>
    internal enum DriverType
    {
        WFP,
        TDI
    }
}
