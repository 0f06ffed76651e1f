/*
 * Opens a database file through DatabaseManager, takes the shared MappingController for its
 * connection string, stores two rules through the FilterListRule mapper and reads back the rules
 * of one filter. A GUID in the file name keeps runs apart, and finally deletes the file.
 */
using System;
using System.IO;
using NUnit.Framework;
using SolleNix.Utils.Orm;
using ValbeTor.TrafInsp.Database;
using ValbeTor.TrafInsp.Domain.Model;

namespace Sollenix.Tests.Gateway
{
    /// <summary>
    /// The plug-in's rule store as its application service opens it: the shared mapping controller of the
    /// plug-in database and the FilterListRule mapper over the filter_rules table (composite key).
    /// </summary>
    [TestFixture]
    public class FilterRuleStoreTests
    {
        [Test]
        public void RulesStoredThroughTheSharedController_ReadBackByFilter()
        {
            var path = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".db");
            try
            {
                var databaseManager = new DatabaseManager(path);
                var controller = MappingController.GetInstance(databaseManager.ConnectionString, databaseManager.DbProviderFactory);
                // A second manager on the same path yields the same controller instance, so there
                // is one controller per connection string.
                Assert.AreSame(controller, MappingController.GetInstance(new DatabaseManager(path).ConnectionString, databaseManager.DbProviderFactory));

                var mapper = controller.GetMapper<FilterListRule>(null, null);
                mapper.Insert(new FilterListRule { FilterId = 7, RuleId = 1, RuleText = "||ads.example^", Enabled = true });
                // Both rows share RuleId 1 and differ in FilterId; the composite key lets them
                // exist side by side.
                mapper.Insert(new FilterListRule { FilterId = 8, RuleId = 1, RuleText = "||track.example^", Enabled = false });

                // The condition names the column filter_id, not the property, and its positional
                // "?" gets the long value 7L; only filter 7's row comes back.
                var rules = controller.GetMapper<FilterListRule>(null, null).SelectWhere("filter_id = ?", 7L);
                Assert.AreEqual(1, rules.Count);
                Assert.AreEqual("||ads.example^", rules[0].RuleText);
                Assert.IsTrue(rules[0].Enabled);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
