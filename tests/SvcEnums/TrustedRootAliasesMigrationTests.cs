/*
 * Three applications cover three cases. One matches the built-in list by name with different
 * letter case. One matches the user-added list and sits on another drive. One already has an
 * alias, and its executable name is also in the built-in list. The migration is checked on the
 * application objects themselves, so it changes them in place.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;
using Sollenix.Service.Upgrade.Migration;
using Application = Sollenix.Global.Model.Protobuf.Application;

namespace Sollenix.Tests.SvcEnums
{
    /// <summary>
    /// On upgrade MigrationTrustedRootCertificateAliasesForApps gives each filtered application without aliases the
    /// trusted root certificate aliases of the known application (built-in or user-added list) that names its
    /// executable; aliases an application already has stay as they are.
    /// </summary>
    [TestFixture]
    public class TrustedRootAliasesMigrationTests
    {
        [Test]
        public void AppsTakeAliasesFromKnownAndUserAddedListsButKeepTheirOwn()
        {
            // The path's file name differs in case and folder from "browser.exe", yet it still
            // matches.
            var browser = new Application { Path = @"C:\Apps\Browser.exe" };
            var mail = new Application { Path = @"D:\mail.exe" };
            var own = new Application { Path = @"C:\own.exe" };
            // own.exe is listed with "browser-store", so this alias is what keeps the application
            // from taking it.
            own.TrustedRootCertificateAliases.Add("mine");
            var updated = new SettingsConfiguration
            {
                Applications = new List<Application> { browser, mail, own },
                ApplicationsLists = new Dictionary<ApplicationsListType, List<KnownApplication>>
                {
                    [ApplicationsListType.Known] = new List<KnownApplication>
                    {
                        new KnownApplication { ExecutableNames = new List<string> { "browser.exe", "own.exe" }, TrustedRootCertificateAliases = new List<string> { "browser-store" } }
                    },
                    [ApplicationsListType.UserAdded] = new List<KnownApplication>
                    {
                        new KnownApplication { ExecutableNames = new List<string> { "mail.exe" }, TrustedRootCertificateAliases = new List<string> { "mail-store" } }
                    }
                }
            };

            // The current configuration has no applications; the aliases come from the updated
            // configuration's lists alone.
            new MigrationTrustedRootCertificateAliasesForApps().Apply(new SettingsConfiguration { Applications = new List<Application>() }, updated);

            CollectionAssert.AreEqual(new[] { "browser-store" }, browser.TrustedRootCertificateAliases);
            CollectionAssert.AreEqual(new[] { "mail-store" }, mail.TrustedRootCertificateAliases);
            CollectionAssert.AreEqual(new[] { "mine" }, own.TrustedRootCertificateAliases);
        }
    }
}
