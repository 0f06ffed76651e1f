/*
 * Supplies a nested open helper for the stub client's SQLite database: its create hook does
 * nothing, and its upgrade hook calls EnsureTableExist on eight data-access singletons in a fixed
 * order.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Sollenix.Commons.Annotations;
using Sollenix.Commons.Concurrency;
using Sollenix.Commons.Extensions;
using Sollenix.Commons.Http;
using Sollenix.Commons.Json;
using Sollenix.Commons.Json.Converters.Vpn;
using Sollenix.Commons.Localization;
using Sollenix.Commons.Log;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Platform;
using Sollenix.Commons.Utils;
using Sollenix.Global;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Data;
using Sollenix.Ipc.Data.Fltr;
using Sollenix.Ipc.Data.Http.Filtering;
using Sollenix.Ipc.Data.Net;
using Sollenix.Ipc.Data.Telemetry;
using Sollenix.Ipc.Data.Update;
using Sollenix.UI.Models.FilteringLog;

namespace Sollenix.UI.ServiceStub
{
  public class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
  {
     private class StubSQLiteOpenHelper : SQLiteOpenHelper
     {
        /// <summary>
        /// Empty, so no tables are set up on this path; table setup in this helper happens only in
        /// OnUpgrade.
        /// </summary>
        protected override void OnCreate()
        {
        }

        /// <summary>
        /// Ignores both version numbers: whatever the old and new versions are, the same eight
        /// calls run, so every upgrade takes the same path.
        /// </summary>
        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
           FilterDao.Instance.EnsureTableExist();
           FilterGroupDao.Instance.EnsureTableExist();
           WhiteListFilterRuleDao.Instance.EnsureTableExist();
           UserFilterRuleDao.Instance.EnsureTableExist();
           FilterInfoDao.Instance.EnsureTableExist();
           UserPreferencesDao.Instance.EnsureTableExist();
           ProxyRuleDao.Instance.EnsureTableExist();
           ProxyRuleItemDao.Instance.EnsureTableExist();
        }
     }
  }
}
