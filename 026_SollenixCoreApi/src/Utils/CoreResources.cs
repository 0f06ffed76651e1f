namespace Sollenix.CoreApi.Utils
{
    /// <summary>
    /// Names the connection killer matches processes by. The product's own name and executable are the
    /// Commons constants; the browser executables are the names the tree gives them elsewhere (039 BrowserUtils,
    /// 006 ConfigurationDefaults). OPERA_GX_EXE, MIA_EXE and COMET_EXE are named nowhere else in the tree and
    /// are null (not invented).
    /// </summary>
    internal static class CoreResources
    {
        internal const string SOLLENIX_APP_NAME = Sollenix.Commons.Constants.SOLLENIX_APP_NAME;
        internal const string SOLLENIX_EXECUTABLE_NAME = Sollenix.Commons.Constants.SOLLENIX_EXECUTABLE_NAME;
        internal const string FIREFOX_EXE = "firefox.exe";
        internal const string OPERA_EXE = "opera.exe";
        internal const string OPERA_GX_EXE = null;
        internal const string YANDEX_EXE = "yandex.exe";
        internal const string BROWSER_EXE = "browser.exe";
        internal const string MIA_EXE = null;
        internal const string COMET_EXE = null;
    }
}
