/*
 * Wraps a native userscript library. It downloads script source through a managed download
 * callback and parses metadata by marshaling the source, and any earlier metadata JSON, into
 * unmanaged buffers. It also checks for updates and writes the script and its metadata to disk.
 * The constructor initializes the library and stores one delegate; each native call that may
 * download gets its own native callback struct bound to that delegate, allocated just before the
 * call and freed in a finally block. Unmanaged memory the code allocates is released with
 * SafeFreeHGlobal, while strings and buffers filled in by the library are released with the
 * agc_free functions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Sollenix.Core.Api.Userscripts;
using Sollenix.Core.Internal;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Core.Userscripts
{
    public class UserscriptParser : IUserscriptParser
    {
        #region Private fields

        /// <summary>
        /// Object that downloads data from url into buffer
        /// </summary>
        private readonly IUserscriptParserDownloadCallback _downloadCallback;

        /// <summary>
        /// Callback function, which downloads data on URL and returns it to native code
        /// </summary>
        private readonly Core.AGApi.userscript.cbd_http_download_t _downloadHandler;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="downloadCallback">
        /// Object that downloads data from url into buffer
        /// </param>
        public UserscriptParser(IUserscriptParserDownloadCallback downloadCallback)
        {
            // USCR_init runs once per instance, before any other native call this class makes.
            Logger.Info("UserscriptParser.ctor");

            // Create object that downloads data from url into buffer
            _downloadCallback = downloadCallback;

            // Init native userscript library
            Core.AGApi.userscript.USCR_init();

            // Setup callback
            var callback = new UserscriptDownloadCallbackWrapper(_downloadCallback);
            // Storing the delegate in a field keeps it reachable as long as this parser is, so the
            // garbage collector does not reclaim it while native code may still call it.
            _downloadHandler = callback.OnDownloadCallback;

            Logger.Info("UserscriptParser.ctor - OK");
        }

        #endregion

        #region Public

        /// <inheritdoc />
        public string DownloadUserscriptSource(string userscriptPath)
        {
            Logger.Info("UserscriptParser.DownloadUserscriptSource({0})", userscriptPath);

            // Null and zero-length results are both treated as a failed download, so an empty
            // script can never be returned.
            var bytes = _downloadCallback.OnDownloadUrl(userscriptPath);

            if (bytes == null || bytes.Length == 0)
            {
                var str = "OnDownloadUrl('" + userscriptPath + "') have empty result";
                throw new InvalidOperationException(str);
            }

            // The bytes are always decoded as UTF-8, whatever encoding the server used.
            var result = System.Text.Encoding.UTF8.GetString(bytes);

            Logger.Info("UserscriptParser.DownloadUserscriptSource({0}) - OK", userscriptPath);

            return result;
        }

        /// <inheritdoc />
        public UserscriptMeta ParseUserscriptMeta(string userscriptPath, string userscriptSource, bool downloadResources, string oldUserscriptMetaJson = null)
        {
            Logger.Info("UserscriptParser.ParseUserscriptMeta(userscriptPath:{0},downloadResources:{1})", userscriptPath, downloadResources ? "Yes" : "No");

            // An empty string is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(userscriptSource))
            {
                throw new ArgumentNullException("userscriptSource");
            }

            // This default buffer is copied into unmanaged memory below, and the native parser
            // writes the resulting metadata JSON into that copy.
            var out_agmeta = new MarshalUtils.ag_buffer();
            IntPtr outMetaPtr = IntPtr.Zero;
            IntPtr nativeDownloadHandler = IntPtr.Zero;
            // Every HGlobal allocated by the MarshalUtils helpers is queued here, so the finally
            // block frees all of them even when an exception is thrown partway through.
            var hglobalsToFree = new Queue<IntPtr>();

            try
            {
                // Resources are downloaded only when USCR_FDLRES is passed; otherwise no flags are
                // set.
                Core.AGApi.userscript.USCR_F flags = Core.AGApi.userscript.USCR_F.USCR_NONE;
                if (downloadResources)
                {
                    flags = Core.AGApi.userscript.USCR_F.USCR_FDLRES;
                }

                // With no earlier metadata JSON this stays IntPtr.Zero, and a null pointer is
                // passed to the parser.
                IntPtr metaStrPtr = IntPtr.Zero;
                if (!string.IsNullOrEmpty(oldUserscriptMetaJson))
                {
                    Logger.Info("Json of old userscript meta exists, adding to parser arguments");
                    var all = MarshalUtils.StringToAgBuffer(oldUserscriptMetaJson, hglobalsToFree);
                    metaStrPtr = MarshalUtils.StructureToPtr(all, hglobalsToFree);
                }

                var pScript = MarshalUtils.StringToAgBuffer(userscriptSource, hglobalsToFree);
                IntPtr pScriptPrt = MarshalUtils.StructureToPtr(pScript, hglobalsToFree);

                outMetaPtr = MarshalUtils.StructureToPtr(out_agmeta, hglobalsToFree);

                nativeDownloadHandler = CreateNativeDownloadHandler();

                // The flags enum is cast to uint to match the native signature.
                var ret = Core.AGApi.userscript.USCR_parse(nativeDownloadHandler, userscriptPath, pScriptPrt, metaStrPtr, outMetaPtr, (uint)flags);

                // Any code other than USCR_EOK throws, and the finally block still releases the
                // callback and the buffers.
                if (ret != Core.AGApi.userscript.USCR_E.USCR_EOK)
                {
                    var str = "USCR_parse('" + userscriptPath + "') returned error: " + ret.ToString() + ".";
                    throw new InvalidOperationException(str);
                }

                // Generate UserscriptMeta from Json
                var meta = MarshalUtils.AgBufferPtrToString(outMetaPtr);
                var metaObject = new UserscriptMeta(meta);

                Logger.Info("UserscriptParser.ParseUserscriptMeta() - OK");
                return metaObject;
            }
            finally
            {
                // agc_free_buffer must run before SafeFreeHGlobal, because outMetaPtr itself is in
                // the queue; freeing the queue first would hand freed memory to agc_free_buffer.
                // If an exception occurs before the handler is created, nativeDownloadHandler is
                // still IntPtr.Zero here.
                Core.AGApi.userscript.USCR_free_cbd_http_download_t(nativeDownloadHandler);
                Core.AGApi.AGCApi.agc_free_buffer(outMetaPtr);
                MarshalUtils.SafeFreeHGlobal(hglobalsToFree);
            }
        }

        /// <inheritdoc />
        public bool IsUpdateAvailable(string version, string updateUrl)
        {
            var nativeDownloadHandler = IntPtr.Zero;

            try
            {
                Logger.Info("UserscriptParser.IsUpdateAvailable({0},{1})", updateUrl, version);

                // Value of updateUrl should be not null
                if (string.IsNullOrEmpty(updateUrl))
                {
                    throw new ArgumentNullException("updateUrl");
                }

                // A new native callback is created for each check and freed in the finally block
                // below.
                nativeDownloadHandler = this.CreateNativeDownloadHandler();

                var result = Core.AGApi.userscript.USCR_is_update_avail(nativeDownloadHandler, version, updateUrl);
                // A negative result is an error, zero means an update is available, and a positive
                // result means none. For example, a result of 1 logs "No" with "no update" and
                // returns false.
                if (result < 0)
                {
                    var str = string.Format("AG_is_userscript_update_avail('{0}') returned error: {1}", updateUrl, result);
                    throw new InvalidOperationException(str);
                }

                Logger.Info("UserscriptsManager.IsUpdateAvailable(updateUrl:{0}, version:{1}) - OK, available:{2} error:{3}"
                    , updateUrl
                    , version
                    , result == 0 ? "Yes" : "No"
                    , result == 0 ? string.Empty : "no update");

                // Result contains is_update_avail value
                return result == 0;
            }
            finally
            {
                // This also runs when the argument check throws, and nativeDownloadHandler is
                // still IntPtr.Zero in that case.
                Core.AGApi.userscript.USCR_free_cbd_http_download_t(nativeDownloadHandler);
            }
        }

        /// <inheritdoc />
        public void SaveUserscript(string directory, UserscriptMeta userscriptMeta, string userscriptSource)
        {
            Logger.Info("AG_save_userscript to '{0}'", directory);

            // A metadata object without a DownloadUrl is rejected too, because the native call
            // derives both file names from it.
            if (userscriptMeta == null || string.IsNullOrEmpty(userscriptMeta.DownloadUrl))
            {
                throw new ArgumentNullException("userscriptMeta", "userscriptMeta should not be null");
            }

            IntPtr pDir = IntPtr.Zero;
            IntPtr pFileName = IntPtr.Zero;
            IntPtr uscrAgm = IntPtr.Zero;
            IntPtr uscrAgs = IntPtr.Zero;

            try
            {
                // Each slot is one pointer wide; AG_save_userscript writes a native string pointer
                // into each one.
                pDir = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
                pFileName = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));

                // Any non-zero return is treated as failure.
                var result1 = Core.AGApi.userscript.AG_save_userscript(userscriptMeta.DownloadUrl, pDir, pFileName);
                if (result1 != 0)
                {
                    var str = string.Format("SaveUserscript('{0}') in Directory '{1}' returned error: {2}", userscriptMeta.Name, directory, result1);
                    throw new InvalidOperationException(str);
                }

                // Marshal values
                uscrAgm = MarshalUtils.SafeReadIntPtr(pDir);
                uscrAgs = MarshalUtils.SafeReadIntPtr(pFileName);
                var nativeDirectory = MarshalUtils.PtrToString(uscrAgm);
                var nativeFileName = MarshalUtils.PtrToString(uscrAgs);

                if (string.IsNullOrEmpty(nativeDirectory) || string.IsNullOrEmpty(nativeFileName))
                {
                    var str = "AG_save_userscript('" + userscriptMeta.DownloadUrl + "') empty directory or file name nativeDirectory: " + nativeDirectory + " nativeFileName: " + nativeFileName;
                    throw new InvalidOperationException(str);
                }

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // The first native value names the script file and the second names the metadata
                // file, both placed under the given directory.
                var userscriptFilePath = Path.Combine(directory, nativeDirectory);
                var userscriptMetaPath = Path.Combine(directory, nativeFileName);

                // File.WriteAllText replaces any existing file, so saving again overwrites the
                // earlier script and metadata.
                File.WriteAllText(userscriptFilePath, userscriptSource);
                File.WriteAllText(userscriptMetaPath, userscriptMeta.ToString());

                Logger.Info("AG_save_userscript('{0}') - files saved: scriptFile: {1} metaFile: {2}", userscriptMeta.Name, userscriptFilePath, userscriptMetaPath);
            }
            finally
            {
                // The native strings are released first; the pointer slots that held them are
                // freed afterwards. The string pointers stay IntPtr.Zero if the save failed before
                // they were read.
                Core.AGApi.AGCApi.agc_free(uscrAgm);
                Core.AGApi.AGCApi.agc_free(uscrAgs);
                MarshalUtils.SafeFreeHGlobal(pDir);
                MarshalUtils.SafeFreeHGlobal(pFileName);
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Creates native download callback in unmanaged space
        /// </summary>
        /// <returns>
        /// IntPtr to native userscript_download callback
        /// </returns>
        private IntPtr CreateNativeDownloadHandler()
        {
            // The caller owns the returned struct and must release it with
            // USCR_free_cbd_http_download_t. It is bound to the stored delegate with IntPtr.Zero
            // as user data.
            var nativeDownloadHandler = Core.AGApi.userscript.USCR_alloc_cbd_http_download_t();
            Core.AGApi.userscript.USCR_assign_cbd_http_download_t(nativeDownloadHandler, _downloadHandler, IntPtr.Zero);
            return nativeDownloadHandler;
        }

        #endregion
    }
}
