/*
 * Gives single-threaded access to one userscript parser. Every public method takes the same lock,
 * checks that the parser is present and then forwards its arguments. Download, parse, update-check
 * and save calls therefore never run concurrently through one service instance. Only the download
 * path converts parser InvalidOperationExceptions into a UserscriptDownloadException. The other
 * methods let parser exceptions pass through unchanged.
 */
using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Exceptions;
using Sollenix.Core.Userscripts;

namespace Sollenix.Service.Userscripts
{
    public class UserscriptParserService : IUserscriptParserService
    {
        /// <summary>
        /// Userscript Parser Instance
        /// </summary>
        private readonly IUserscriptParser _userscriptParser;

        /// <summary>
        /// Lock object for parser calls
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// UserscriptParserService constructor
        /// </summary>
        public UserscriptParserService(IUserscriptParser userscriptParser)
        {
            _userscriptParser = userscriptParser;
        }

        /// <summary>
        /// Downloads userscript to string
        /// </summary>
        public string DownloadUserscriptSource(string userscriptPath)
        {
            lock (_lockObject)
            {
                // This check runs outside the try block. A missing parser therefore surfaces as a
                // plain InvalidOperationException, not wrapped in UserscriptDownloadException.
                IsValidParserInstance();
                try
                {
                    return _userscriptParser.DownloadUserscriptSource(userscriptPath);
                }
                catch (InvalidOperationException ex)
                {
                    Logger.Warn(ServiceResources.UserscriptsTmplMsgs.UserscriptParserServiceDownloadFromPathReturnsInvalidOperation, userscriptPath);
                   
                    throw new UserscriptDownloadException(ServiceResources.UserscriptsTmplMsgs.UserscriptParserServiceDownloadFromPathCanNotDownLoadUserscript + userscriptPath, ex);
                }
            }
        }

        /// <summary>
        /// Parses an userscript meta from file content
        /// </summary>
        public Sollenix.Core.Api.Userscripts.UserscriptMeta ParseUserscriptMeta(string userscriptPath, string userscriptSource, bool downloadResources)
        {
            lock (_lockObject)
            {
                IsValidParserInstance();

                // The fourth argument is always passed as null.
                return _userscriptParser.ParseUserscriptMeta(userscriptPath, userscriptSource, downloadResources, null);
            }
        }

        /// <summary>
        /// The result and any exception come straight from the parser. UserscriptService relies on
        /// catching these exceptions to mark a check as failed.
        /// </summary>
        public bool IsUpdateAvailable(string version, string updateUrl)
        {
            lock (_lockObject)
            {
                IsValidParserInstance();

                return _userscriptParser.IsUpdateAvailable(version, updateUrl);
            }
        }

        public void SaveUserscript(string directory, Sollenix.Core.Api.Userscripts.UserscriptMeta userscriptMeta, string userscriptSource)
        {
            lock (_lockObject)
            {
                IsValidParserInstance();

                _userscriptParser.SaveUserscript(directory, userscriptMeta, userscriptSource);
            }
        }

        /// <summary>
        /// Checkes, if an userscriptParser is not empty
        /// </summary>
        private void IsValidParserInstance()
        {
            // Throws instead of returning a flag, so every caller stops before touching the
            // parser.
            if (_userscriptParser == null)
            {
                throw new InvalidOperationException(ServiceResources.UserscriptsTmplMsgs.UserscriptParserServiceIsValidParserUserscriptParserIsNull);
            }
        }
    }
}
