/*
 * Reformats JavaScript text with the JSBeautify library and returns the reformatted text, or the
 * input unchanged when the library throws.
 */
using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.UI;
using JSBeautifyLib;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.UI.Helpers
{
    public static class JSBeautifyHelper
    {
        /// <summary>
        /// Beautify given JS (calls to external library)
        /// </summary>
        /// <param name="originalString">JS text</param>
        public static string Beautify(string originalString)
        {
            try
            {
                // Only a prefix of the input, starting at 0 with length 100, goes into the log so
                // large scripts do not flood it.
                Logger.Verbose("[SolleNix.UI]JSBeautifyHelper. Beautify executing: {0}", StringUtils.Substring(originalString, 0, 100));

                // With preserve_newlines off, line breaks already in the input are not kept; the
                // layout comes from the beautifier alone.
                var js = new JSBeautify(
                        originalString,
                        new JSBeautifyOptions()
                        {
                            preserve_newlines = false,
                        });

                return js.GetResult();
            }
            catch (Exception)
            {
                // The log is flushed before the unchanged input is returned, so the failure entry
                // is written out at once.
                Logger.Verbose("[SolleNix.UI]JSBeautifyHelper. Beautify failed: {0}", StringUtils.Substring(originalString, 0, 100));
                Logger.Flush();
                return originalString;
            }
        }
    }
}
