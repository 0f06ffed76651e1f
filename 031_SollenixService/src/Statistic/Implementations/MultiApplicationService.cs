/*
 * Groups applications into MultiApplication records keyed by the lowercase file name of their
 * executable path. Callers fetch a group either from an application or from the group's generated
 * Uid. Both maps are filled together inside one lock, so any group reachable by file name is also
 * reachable by Uid. The first application seen for a file name supplies the group's name,
 * description, icon and category. Later applications with the same file name, even from other
 * folders, reuse that group unchanged.
 */
using System.Collections.Generic;
using System.IO;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.Service.Statistic.Implementations
{
    public class MultiApplicationService : IMultiApplicationService
    {
        // These maps should contain previous added app groups
        private readonly Dictionary<string, MultiApplication> appIdentifierToAppGroupMap = new Dictionary<string, MultiApplication>();
        private readonly Dictionary<string, MultiApplication> appRecordIdToAppGroupMap = new Dictionary<string, MultiApplication>();

        // A locker for access to the fields appIdentifierToAppGroupMap and appRecordIdToAppGroupMap
        private readonly object lockerForGroupMaps = new object();

        /// <summary>
        /// It returns stored data if they're exists. Otherwise it creates and stores a new data, and returns up to date data
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public MultiApplication GetAppropriateMultiApp(Sollenix.Global.Model.Protobuf.Application application)
        {
            // Lookup and insert share one lock, so concurrent calls for the same executable
            // receive the same group instead of each creating one.
            lock (this.lockerForGroupMaps)
            {
                var appId = GetAppIdentifier(application);

                if (this.appIdentifierToAppGroupMap.TryGetValue(appId, out var group))
                {
                    return group;
                }
                   
                Logger.Verbose(CoreStrings.A(0xdec, 0x2ed, 0xdc9, 0x936, 0x174, 0x3ff, 0x9ac, 0x2b3, 0x163, 0x2f6, 0x50, 0x5f9), application.Name);

                group = CreateNewMultiApp(application);
                this.appIdentifierToAppGroupMap[appId] = group;
                this.appRecordIdToAppGroupMap[group.Uid] = group;

                return group;
            }
        }

        /// <summary>
        /// Only groups created by GetAppropriateMultiApp can be found here; an unknown uid is
        /// logged as a warning and yields null.
        /// </summary>
        public MultiApplication GetMultiApp(string uid)
        {
            lock (this.lockerForGroupMaps)
            {
                if (this.appRecordIdToAppGroupMap.TryGetValue(uid, out var appGroup))
                {
                    return appGroup;
                }

                Logger.Warn(CoreStrings.A(0xd46, 0x220, 0xd6c, 0xec5, 0x3ac, 0x2b6, 0xb56, 0x532, 0x337, 0x41a, 0x209, 0x382), uid);

                return null;
            }
        }

        private static string GetAppIdentifier(Sollenix.Global.Model.Protobuf.Application app)
        {
            // Lowercasing makes the key case-insensitive: paths ending in App.exe and app.exe map
            // to the same group.
            var appExecutableNameInLowerCase = Path.GetFileName(app.Path).ToLower();

            return appExecutableNameInLowerCase;
        }

        private static MultiApplication CreateNewMultiApp(Sollenix.Global.Model.Protobuf.Application app)
        {
            // The group keeps the file name in its original casing, unlike the lowercase map key.
            var appExecutableName = Path.GetFileName(app.Path);

            var multiApp = new MultiApplication()
            {
                Uid = GuidUtils.GetGuidWithoutHyphens(),
                Name = app.Name,
                Description = app.Description,
                Icon = app.Icon,
                Executable = appExecutableName,
                Category = app.Category
            };

            return multiApp;
        }
    }
}
