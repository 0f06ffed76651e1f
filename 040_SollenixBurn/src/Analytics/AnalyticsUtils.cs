/*
 * Builds query strings in the Google Analytics Measurement Protocol form (v, tid, cid, t) for
 * install, reinstall and uninstall outcomes. The client id is shared across calls through a file
 * named cid in the user's temp folder. The first call writes the current local time there and
 * later calls read it back, so all hits look like one client until the file is removed. A pageview
 * encodes aid, operation, result, registration flag and extra info as path segments in dp. An
 * error becomes an event whose category is the operation name followed by "_error".
 */
namespace Sollenix.Burn.Analytics
{
    using System;
    using System.Globalization;
    using System.IO;
    using Sollenix.Burn.Commons;
    using Sollenix.Burn.Models;

    public static class AnalyticsUtils
    {
        #region Static fields

        private static readonly string CID_FILE_PATH = Path.Combine(Path.GetTempPath(), "cid");

        #endregion

        #region Public methods
        
        /// <summary>
        /// Returns null if composing throws. With aid "A1", Install, Reboot, isRegistred true and
        /// additionalInfo "x", dp becomes "/A1/install/success/registered/x". The values are
        /// inserted as given.
        /// </summary>
        public static string ComposeAnalyticsCallbackData(string aid, AnalyticsOperation operation, OperationResult result, bool isRegistred, string additionalInfo)
        {
            try
            {
                var op = GetTextFromOperation(operation);
                var res = GetTextFromResult(result);
                var flag = isRegistred ? "registered" : "skip_registration";
                var cid = GetAnaliticsCid();
                var after = string.Format("/{0}/{1}/{2}/{3}/{4}", aid, op, res, flag, additionalInfo);
                return string.Format("v=1&tid=UA-00000000-0&cid={0}&t=pageview&dh=installer.example&dp={1}", cid, after);
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on compose analytics data: {0}.", ex);
                return null;
            }
        }
        /// <summary>
        /// Unlike the pageview variant, this method has no try/catch. The category comes from the
        /// lowercased enum name, so Reinstall gives "ec=reinstall_error", and el carries the
        /// StringUtils.FormatException text.
        /// </summary>
        public static string ComposeAnalyticsErrorCallback(AnalyticsOperation operation, Exception exception)
        {
            var cid = GetAnaliticsCid();
            var errMessage = StringUtils.FormatException(exception);
            return string.Format("v=1&tid=UA-00000000-0&cid={0}&t=event&ec={1}_error&ea=install&el={2}", cid, operation.ToString().ToLowerInvariant(), errMessage);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// When the file exists, its contents are returned unchanged as the cid. Otherwise the
        /// current local time in the invariant month/day/year format is saved. If the write fails,
        /// that time is still returned but a new one is made on the next call. If the read fails,
        /// null is returned.
        /// </summary>
        private static string GetAnaliticsCid()
        {
            string cid = null;
            try
            {
                if (File.Exists(CID_FILE_PATH))
                {
                    return File.ReadAllText(CID_FILE_PATH);
                }
                
                cid = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                File.WriteAllText(CID_FILE_PATH, cid);
                return cid;
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on get analytics cid:{0}.", ex);
                return cid;
            }
        }

        private static string GetTextFromOperation(AnalyticsOperation operation)
        {
            switch (operation)
            {
                case AnalyticsOperation.Install:
                    return "install";
                case AnalyticsOperation.Reinstall:
                    return "reinstall";
                case AnalyticsOperation.Uninstall:
                    return "uninstall";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Reboot counts as success, and any other value gives "unknow" exactly as written.
        /// </summary>
        private static string GetTextFromResult(OperationResult result)
        {
            switch (result)
            {
                case OperationResult.Cancelled:
                    return "cancel";
                case OperationResult.Error:
                    return "fail";
                case OperationResult.Success:
                case OperationResult.Reboot:
                    return "success";
                default:
                    return "unknow";
            }
        }
        #endregion
    }

    #region Nested types

    public enum AnalyticsOperation
    {
        Install,
        Uninstall,
        Reinstall
    }
    #endregion
}
