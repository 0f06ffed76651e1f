/*
 * NUnit tests of which FilteredApplication fields take part in Equals. Two instances built with
 * identical values are compared. Then one field at a time is changed on the second instance and
 * restored, so each assertion checks exactly one field.
 */
using System;
using System.Collections.Generic;
using Sollenix.Core.Api.Driver;
using NUnit.Framework;

namespace Sollenix.Core.Tests.TestApi
{
    [TestFixture]
    public class TestConfigurations
    {
        [Test]
        public void TestEqualityFilteringApplication()
        {
            var app1 = new FilteredApplication
            {
                AdBlockingEnabled = false,
                AbsolutePath = "absolutePath",
                ExecutableNames = new List<string>(),
                FileDescription = "newAppDescription",
                HttpsFilteringEnabled = false,
                Name = "newAppName"
            };
            var app2 = new FilteredApplication
            {
                AdBlockingEnabled = false,
                AbsolutePath = "absolutePath",
                ExecutableNames = new List<string>(),
                FileDescription = "newAppDescription",
                HttpsFilteringEnabled = false,
                Name = "newAppName"
            };

            Assert.IsTrue(app1.Equals(app2));

            // A change to HttpsFilteringEnabled still leaves the two equal, so Equals ignores this
            // field.
            app2.HttpsFilteringEnabled = true;
            Assert.IsTrue(app1.Equals(app2));
            app2.HttpsFilteringEnabled = false;

            app2.AdBlockingEnabled = true;
            Assert.IsFalse(app1.Equals(app2));
            app2.AdBlockingEnabled = false;

            app2.AbsolutePath = "another path";
            Assert.IsFalse(app1.Equals(app2));
            app2.AbsolutePath = "absolutePath";

            // The two lists are separate instances yet compared equal above. Adding one entry
            // makes them unequal, so Equals compares the list contents.
            app2.ExecutableNames.Add("EXE");
            Assert.IsFalse(app1.Equals(app2));
            app2.ExecutableNames.Clear();

            app2.FileDescription = "another description";
            Assert.IsFalse(app1.Equals(app2));
            app2.FileDescription = "newAppDescription";

            app2.Name = "another name";
            Assert.IsFalse(app1.Equals(app2));
        }
    }
}
