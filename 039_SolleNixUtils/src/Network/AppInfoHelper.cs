namespace SolleNix.Utils.Network
{
    using System;
    using System.Reflection;

    /// <summary>
    /// How this program names itself on the web (the user agent of GZipWebClient): the one set at start
    /// through UserAgentUtils, else the entry assembly's name and version.
    /// </summary>
    public static class AppInfoHelper
    {
        public static string ApplicationName
        {
            get
            {
                if (SolleNix.Utils.Http.UserAgentUtils.UserAgent != null)
                {
                    return SolleNix.Utils.Http.UserAgentUtils.UserAgent;
                }

                var name = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName();
                return name.Name + "/" + name.Version;
            }
        }
    }
}
