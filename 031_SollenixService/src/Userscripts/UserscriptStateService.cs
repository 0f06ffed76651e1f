/*
 * Builds, converts and reads userscript metadata. GetUserscriptMeta resolves a location from a raw
 * path and downloads the source when none is given. It then parses the source with the parser
 * service and maps the result into the model UserscriptMeta, with a fallback for DownloadUrl.
 * GetCoreUserscriptMeta goes the other way: it re-parses stored content and attaches the stored
 * require and resource items. Stored userscripts are read from the preferences service, and GM
 * properties are read from gmStorage and returned as serialized text.
 */
namespace Sollenix.Service.Userscripts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Network;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Json;
    using SolleNix.Utils.Rules;
    using Sollenix.Core.Api.Userscripts;
    using Global.Model.Userscripts;
    using Global.Settings;
    using UserscriptMeta = Global.Model.Userscripts.UserscriptMeta;
    using StringUtils = SolleNix.Utils.Common.StringUtils;

    public class UserScriptStateService : IUserScriptStateService
    {
        #region Private fields

        private readonly Database.IPreferencesService preferencesService;

        private readonly IGmStorage gmStorage;

        private readonly IUserscriptParserService userscriptParserService;

        #endregion
        #region Constructors
        public UserScriptStateService(Database.IPreferencesService preferencesService, IGmStorage gmStorage, IUserscriptParserService userscriptParserService)
        {
            this.preferencesService = preferencesService;
            this.userscriptParserService = userscriptParserService;
            this.gmStorage = gmStorage;
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Queries the preferences service on every access; nothing is cached in this class.
        /// </summary>
        public List<UserscriptInfo> Userscripts => this.preferencesService.GetUserscripts();

        #endregion
        #region Public methods

        public UserscriptMeta GetUserscriptMeta(string rawPath, string userscriptSource, bool downloadResource)
        {
            // At least one of rawPath and userscriptSource must be non-empty. If both are empty,
            // it throws InvalidOperationException.
            if (string.IsNullOrEmpty(rawPath) && string.IsNullOrEmpty(userscriptSource))
            {
                throw new InvalidOperationException(StringResources.InvalidUserscriptMetaParameters);
            }

            // The url is resolved even when a source is supplied, because it is passed to the
            // parser and used for the DownloadUrl fallback below. It is null when rawPath carries
            // no location parameter.
            var userscriptUrl = this.GetUserscriptUrlFromPath(rawPath);

            if (string.IsNullOrEmpty(userscriptSource))
            {
                // Only runs when no source was given. In that case the resolved url, which may be
                // null, is what gets downloaded.
                userscriptSource = this.userscriptParserService.DownloadUserscriptSource(userscriptUrl);
            }

            var userscriptMeta = this.ParseCoreUserscriptMeta(userscriptUrl, userscriptSource, downloadResource);

            // Content is the raw source text set in CreateUserscriptMeta, so a blank or whitespace
            // source returns null here.
            if (string.IsNullOrWhiteSpace(userscriptMeta.Content))
            {
                return null;
            }

            // check if DownloadUrl from metadata is valid and use it or initial url in other case
            if (!string.IsNullOrEmpty(userscriptMeta.DownloadUrl) && ValidationUtils.IsValidUrlOrFilePath(userscriptMeta.DownloadUrl))
            {
                // The DownloadUrl from the script's own metadata is kept when it is non-empty and
                // is a valid URL or file path.
                return userscriptMeta;
            }

            Logger.Verbose(StringResources.UserscriptDownloadUrlIsInvalid);
            // Otherwise the resolved url is used. A valid URL is passed through
            // GetUrlWithoutQuery, while a file path or null is stored unchanged.
            userscriptMeta.DownloadUrl = ValidationUtils.IsValidUrl(userscriptUrl)
                ? UrlUtils.GetUrlWithoutQuery(userscriptUrl)
                : userscriptUrl;

            return userscriptMeta;
        }

        public Sollenix.Core.Api.Userscripts.UserscriptMeta GetCoreUserscriptMeta(UserscriptMeta userscriptMeta)
        {
            // Re-parses the stored Content with DownloadUrl as location and downloadResource
            // false. The stored require and resource items below then stand in for the parser's
            // lists.
            var coreUserscriptMeta = this.userscriptParserService.ParseUserscriptMeta(userscriptMeta.DownloadUrl, userscriptMeta.Content, false);

            if (userscriptMeta.Require != null)
            {
                // A non-null stored Require list replaces the parser's list. A null one leaves the
                // parser's value in place.
                coreUserscriptMeta.Require = new List<UserscriptRequire>();

                foreach (var requireItem in userscriptMeta.Require)
                {
                   // Require content is converted with GetBase64String, whereas resource Content
                   // below is copied as it is.
                   var content = StringUtils.GetBase64String(requireItem.RequiresContent);

                   coreUserscriptMeta.Require.Add(new UserscriptRequire {Url = requireItem.RequiresUrl, Content = content});
                }
            }


            if (userscriptMeta.Resource != null)
            {
                coreUserscriptMeta.Resource = new List<UserscriptResource>();

                foreach (var resourceItem in userscriptMeta.Resource)
                {
                    coreUserscriptMeta.Resource.Add(
                        new UserscriptResource
                        {
                            Url = resourceItem.ResourceUrl,
                            Name = resourceItem.ResourceName,
                            Content = resourceItem.Content,
                            Type = resourceItem.ContentType
                        });
                }
            }

            return coreUserscriptMeta;
        }

        public string GetUserscriptGmProperties(string userscriptName)
        {
           var properties = this.gmStorage.GetUserscriptProperties(userscriptName);

            // The properties dictionary is returned as text through the Serialize extension from
            // the Json namespace.
            return properties.Serialize();
        }

        public string GetUserscriptContent(string name, bool thrownIfNotExist = true)
        {
            // When thrownIfNotExist is true, a missing script throws ArgumentException inside
            // GetUserscriptInfoByName. So the null branch below is reached only when it is false.
            var userscriptSource = this.GetUserscriptInfoByName(name, thrownIfNotExist);

            if (userscriptSource == null)
            {
                Logger.Error(StringResources.TryingGetNotExistingUserscriptContent, name);
                return null;
            }

            return userscriptSource.Meta.Content;
        }

        public List<UserscriptBaseInfo> GetUserscriptBaseInfoList(bool includeContent = false)
        {
            // Re-reads all userscripts on each call. The localized name and description lists are
            // copied into new lists, so adding to or removing from them does not touch the stored
            // meta. Content is filled only when includeContent is true.
            return this.preferencesService.GetUserscripts().Select(x => new UserscriptBaseInfo
            {
                Name = x.Meta.Name,
                Description = x.Meta.Description,
                IsEnabled = x.IsEnabled,
                LastUpdateTime = x.LastUpdateTime,
                Path = x.Meta.DownloadUrl,
                Version = x.Meta.Version,
                Icon = x.Meta.Icon,
                Homepage = x.Meta.HomepageUrl,
                IsStyle = x.Meta.IsStyle,
                IsCustom = x.Meta.IsCustom,
                UnsafeCspRequired = x.Meta.UnsafeCspRequired,
                LocalizedNames = new List<UserscriptLocalizationItem>(x.Meta.LocalizedNames),
                LocalizedDescriptions = new List<UserscriptLocalizationItem>(x.Meta.LocalizedDescriptions),
                Content = includeContent ? x.Meta.Content : null
            }).ToList();
        }


        #endregion
        #region Private methods

        private string GetUserscriptUrlFromPath(string rawPath)
        {
            Dictionary<string, string> parameters;

            // Paths that do not start with the custom userscript protocol are split as a path by
            // the location parameter name. Protocol paths have their query string parsed instead.
            // Both cases then look up the same location key.
            if (!StringUtils.StartsWith(rawPath, Sollenix.Commons.Constants.CUSTOM_PROTOCOL_USERSCRIPT))
            {
                parameters = UrlUtils.GetParametersFromPath(rawPath, Sollenix.Commons.Constants.CUSTOM_PROTOCOL_LOCATION_PARAMETER);
            }
            else
            {
                parameters = UrlUtils.GetQueryParameters(rawPath);
            }

            // A missing location parameter gives null, which GetUserscriptMeta carries on as the
            // url.
            if (!parameters.TryGetValue(Sollenix.Commons.Constants.CUSTOM_PROTOCOL_LOCATION_PARAMETER, out var userscriptPath))
            {
                return null;
            }

            return userscriptPath;
        }

        private UserscriptMeta ParseCoreUserscriptMeta(string userscriptPath, string userscriptSource, bool downloadResource)
        {
            var coreUserscriptMeta = this.userscriptParserService.ParseUserscriptMeta(userscriptPath, userscriptSource, downloadResource);
            // The original source text, not anything from the parser, becomes Content of the
            // mapped meta.
            return this.CreateUserscriptMeta(coreUserscriptMeta, userscriptSource);
        }

        private UserscriptMeta CreateUserscriptMeta(Sollenix.Core.Api.Userscripts.UserscriptMeta coreUserscriptMeta, string userscriptSource)
        {
            // The four lists are always created non-null, so callers can iterate them even when
            // the parser returned none. They are filled below only from the non-null parser lists.
            var userscriptMeta = new UserscriptMeta
            {
                Name = coreUserscriptMeta.Name,
                Description = coreUserscriptMeta.Description,
                Content = userscriptSource,
                Version = coreUserscriptMeta.Version,
                IsNoFrames = coreUserscriptMeta.NoFrames,
                IsStyle = coreUserscriptMeta.IsStyle,
                Namespace = coreUserscriptMeta.Namespace,
                RunAt = coreUserscriptMeta.RunAt,
                UpdateUrl = coreUserscriptMeta.UpdateUrl,
                DownloadUrl = coreUserscriptMeta.DownloadUrl,
                HomepageUrl = coreUserscriptMeta.HomepageUrl,
                Match = coreUserscriptMeta.Match,
                Include = coreUserscriptMeta.Include,
                Exclude = coreUserscriptMeta.Exclude,
                Grant = coreUserscriptMeta.Grant,
                Connect = coreUserscriptMeta.Connect,
                Icon = coreUserscriptMeta.IconUrl,
                UnsafeCspRequired = coreUserscriptMeta.UnsafeCspRequired,
                Require = new List<UserscriptRequiresItem>(),
                Resource = new List<UserscriptResourceItem>(),
                LocalizedNames = new List<UserscriptLocalizationItem>(),
                LocalizedDescriptions = new List<UserscriptLocalizationItem>(),
            };

            if (coreUserscriptMeta.NameTranslations != null)
            {
                // Each translation key/value pair becomes a UserscriptLocalizationItem built from
                // that key and value.
                userscriptMeta.LocalizedNames.AddRange(
                    coreUserscriptMeta.NameTranslations.Select(t => new UserscriptLocalizationItem(t.Key, t.Value)));
            }

            if (coreUserscriptMeta.DescriptionTranslations != null)
            {
                userscriptMeta.LocalizedDescriptions.AddRange(
                    coreUserscriptMeta.DescriptionTranslations.Select(t => new UserscriptLocalizationItem(t.Key, t.Value)));
            }

            if (coreUserscriptMeta.Require != null)
            {
                userscriptMeta.Require.AddRange(coreUserscriptMeta.Require.Select(r => new UserscriptRequiresItem(r.Url, r.Content)));
            }

            if (coreUserscriptMeta.Resource != null)
            {
                userscriptMeta.Resource.AddRange(coreUserscriptMeta.Resource.Select(r => new UserscriptResourceItem(r.Name, r.Url, r.Content, r.Type)));
            }

            return userscriptMeta;
        }

        private UserscriptInfo GetUserscriptInfoByName(string name, bool throwIfNotExist = true)
        {
            var userscriptSource = preferencesService.GetUserscriptByName(name);

            // Throws only when throwIfNotExist is set and the lookup by name found nothing.
            // Otherwise null is returned.
            if (throwIfNotExist && userscriptSource == null)
            {
                throw new ArgumentException(StringResources.UserscriptWithSpecifiedDownloadUrlNotFound, nameof(name));
            }

            return userscriptSource;
        }

        #endregion
    }
}
