/*
 * NUnit tests for GMStorage, a store of name-value properties kept per userscript name. Every test
 * wraps its work in a CoreLibsInitializer. It gets a fresh configuration with its own new
 * directory, sets up logging and CoreLibs, and on Dispose shuts CoreLibs down and deletes that
 * directory. Each test therefore starts with empty storage, which is why the tests expect counts
 * of zero and null lookups before anything is set. Tests set properties, then read them back, list
 * them, or delete them one at a time or all at once.
 */
using System.Linq;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Common.Logging;
using Sollenix.Core.Userscripts;
using AGLogger = Sollenix.Core.Common.Logging.AGLoggerApi.logger_log_level_t;
using NUnit.Framework;
using System;

namespace Sollenix.Core.Tests.TestApi.GmStorage
{
    [TestFixture]
    public class TestGmStorage
    {
        #region NUnit helpers

        [Test]
        public void TestCoreLibsInit()
        {
            // Only checks that setting up and tearing down CoreLibs, with no storage calls in
            // between, raises nothing.
            Assert.DoesNotThrow(() =>
            {
                using (CoreLibsInitializer.New())
                {
                }                
            });
        }

        [Test]
        public void TestSetGmValue()
        {
            using (CoreLibsInitializer.New())
            {
                Assert.DoesNotThrow(() => GMStorage.SetUserscriptGmProperty(m_Userscript1Name, "aaa", "bbb"));
            }
        }

        [Test]
        public void TestGetGmValue()
        {
            using (CoreLibsInitializer.New())
            {
                const string gmPropName = "gmPropName";
                const string gmPropValue = "gmPropValue";
                // A value set for a name must be returned unchanged by a lookup of the same
                // userscript and name.
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName, gmPropValue);
                var actualGmValue = GMStorage.GetUserscriptGmProperty(m_Userscript1Name, gmPropName);
                Assert.AreEqual(actualGmValue, gmPropValue);
            }
        }

        [Test]
        public void TestGetNotExistingGmValue()
        {
            using (CoreLibsInitializer.New())
            {
                const string gmPropName = "gmPropName";
                var actualGmValue = GMStorage.GetUserscriptGmProperty(m_Userscript1Name, gmPropName);
                // A name never set yields null rather than an empty string.
                Assert.IsNull(actualGmValue);
            }
        }

        [Test]
        public void TestDeleteAllGmValues()
        {
            using (CoreLibsInitializer.New())
            {
                const string gmPropName1 = "gmPropName1";
                const string gmPropValue1 = "gmPropValue1";
                const string gmPropName2 = "gmPropName2";
                const string gmPropValue2 = "gmPropValue2";
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName1, gmPropValue1);
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName2, gmPropValue2);

                var gmProperties = GMStorage.GetGmProperties(m_Userscript1Name);
                // Exactly two properties exist because the storage directory is new for this test.
                Assert.AreEqual(gmProperties.Count, 2);

                // Removes every property of this userscript, so both lookups below must return
                // null and the count must drop to zero.
                GMStorage.DeleteAllUserscriptGmProperties(m_Userscript1Name);

                var actualGmValue1 = GMStorage.GetUserscriptGmProperty(m_Userscript1Name, gmPropName1);
                Assert.IsNull(actualGmValue1);
                actualGmValue1 = GMStorage.GetUserscriptGmProperty(m_Userscript1Name, gmPropName2);
                Assert.IsNull(actualGmValue1);

                gmProperties = GMStorage.GetGmProperties(m_Userscript1Name);
                Assert.AreEqual(gmProperties.Count, 0);
            }
        }

        [Test]
        public void TestDeleteSingleGmValue()
        {
            using (CoreLibsInitializer.New())
            {
                const string gmPropName1 = "gmPropName1";
                const string gmPropValue1 = "gmPropValue1";
                const string gmPropName2 = "gmPropName2";
                const string gmPropValue2 = "gmPropValue2";
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName1, gmPropValue1);
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName2, gmPropValue2);

                var gmProperties = GMStorage.GetGmProperties(m_Userscript1Name);
                Assert.AreEqual(gmProperties.Count, 2);

                // Only the named property goes; the other must keep its value, and the count falls
                // from 2 to 1.
                GMStorage.DeleteUserscriptGmProperty(m_Userscript1Name, gmPropName1);

                var actualGmValue1 = GMStorage.GetUserscriptGmProperty(m_Userscript1Name, gmPropName1);
                Assert.IsNull(actualGmValue1);
                actualGmValue1 = GMStorage.GetUserscriptGmProperty(m_Userscript1Name, gmPropName2);
                Assert.IsNotNull(actualGmValue1);
                Assert.AreEqual(actualGmValue1, gmPropValue2);

                gmProperties = GMStorage.GetGmProperties(m_Userscript1Name);
                Assert.AreEqual(gmProperties.Count, 1);
            }
        }

        [Test]
        public void TestDeleteNonExistingSingleGmValue()
        {
            using (CoreLibsInitializer.New())
            {
                const string gmPropName1 = "gmPropName1";
                var gmValue = GMStorage.GetUserscriptGmProperty(m_Userscript1Name, gmPropName1);
                Assert.Null(gmValue);

                Assert.DoesNotThrow(() =>
                {
                    // Deleting a property that was never set must complete without an exception.
                    GMStorage.DeleteUserscriptGmProperty(m_Userscript1Name, gmPropName1);
                });
            }
        }

        [Test]
        public void TestDeleteAllNonExistingGmValues()
        {
            using (CoreLibsInitializer.New())
            {
                var gmProperties = GMStorage.GetGmProperties(m_Userscript1Name);
                // A fresh storage holds no properties, so deleting all of them is tested on an
                // empty set.
                Assert.AreEqual(gmProperties.Count, 0);

	            Assert.DoesNotThrow(() =>
		        {
					GMStorage.DeleteAllUserscriptGmProperties(m_Userscript1Name);
				});
            }
        }

        [Test]
        public void TestGetUserscriptsList()
        {
            using (CoreLibsInitializer.New())
            {
                const string gmPropName1 = "gmPropName1";
                const string gmPropValue1 = "gmPropValue1";
                const string gmPropName2 = "gmPropName2";
                const string gmPropValue2 = "gmPropValue2";
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName1, gmPropValue1);
                GMStorage.SetUserscriptGmProperty(m_Userscript2Name, gmPropName2, gmPropValue2);

                // GetUserscripts lists the names of userscripts that have stored properties. Two
                // names were used above, so exactly those two are expected.
                var userscripts = GMStorage.GetUserscripts();

                Assert.IsNotNull(userscripts);
                Assert.AreEqual(userscripts.Count, 2);
                Assert.True(userscripts.Contains(m_Userscript1Name));
                Assert.True(userscripts.Contains(m_Userscript2Name));
            }
        }

        [Test]
        public void TestGetAllGmProperties()
        {
            using (CoreLibsInitializer.New())
            {
                const string gmPropName1 = "gmPropName1";
                const string gmPropValue1 = "gmPropValue1";
                const string gmPropName2 = "gmPropName2";
                const string gmPropValue2 = "gmPropValue2";
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName1, gmPropValue1);
                GMStorage.SetUserscriptGmProperty(m_Userscript1Name, gmPropName2, gmPropValue2);

                var gmProperties = GMStorage.GetGmProperties(m_Userscript1Name);
                Assert.AreEqual(gmProperties.Count, 2);

                // GetGmProperties returns a name-to-value map, so both names must appear among its
                // keys and both values among its values.
                Assert.True(gmProperties.Keys.Contains(gmPropName1));
                Assert.True(gmProperties.Keys.Contains(gmPropName2));
                Assert.True(gmProperties.Values.Contains(gmPropValue1));
                Assert.True(gmProperties.Values.Contains(gmPropValue2));
            }
        }

        #endregion

        /// <summary>
        /// Userscript names shared by all tests; isolation comes from the per-test directory, not
        /// from distinct names.
        /// </summary>
        private string m_Userscript1Name = "Sollenix Assistant Dev";
        private string m_Userscript2Name = "Sollenix Assistant Beta";
    }

    /// <summary>
    /// Scoped setup for a test: construction initializes logging and CoreLibs on a new directory,
    /// and Dispose undoes both. Instances are made only through New, inside a using block.
    /// </summary>
    internal class CoreLibsInitializer : IDisposable
    {
        private readonly string m_CoreLibsDirectory;

        private CoreLibsInitializer()
        {
            // Each call gets a configuration pointing at a new directory, so no test sees another
            // test's stored data.
            var coreConfiguration = TestConfigurationHelper.GetNewCoreConfiguration();

            m_CoreLibsDirectory = coreConfiguration.CorelibsDirectory;
            // The directory already exists from the configuration helper; creating it again does
            // nothing. It must exist before CoreLibs.Init is called.
            System.IO.Directory.CreateDirectory(m_CoreLibsDirectory);
            CoreLibs.Init(coreConfiguration);
        }

        public static CoreLibsInitializer New()
        {
            // Logging is set up before the constructor runs CoreLibs.Init.
            CoreLoggerAdapter.Init(AGLogger.ALL);
            CoreLoggerAdapter.SetLogger("SollenixCore.dll");
            return new CoreLibsInitializer();
        }

        public void Dispose()
        {
            // CoreLibs is shut down first, then the directory is removed recursively, together
            // with everything the test wrote into it.
            CoreLibs.DeInit();
            System.IO.Directory.Delete(m_CoreLibsDirectory, true);
        }
    }
}
