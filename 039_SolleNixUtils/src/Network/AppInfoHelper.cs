namespace SolleNix.Utils.Network
{
    using System;
    using System.Reflection;

    /// <summary>
    /// How this program names itself on the web (the user agent of GZipWebClient).
    /// </summary>
    public static class AppInfoHelper
    {
        public static string ApplicationName
        {
            get
            {
                var name = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName();
                return name.Name + "/" + name.Version;
            }
        }
    }
}
