namespace Sollenix.Tests.Commons
{
    using System.Collections.Generic;
    using Microsoft.Win32;
    using NUnit.Framework;
    using Sollenix.Commons.RegistryMapping;

    [TestFixture]
    public class RegistryMappingTests
    {
        private const string KEY_PATH = @"Software\SollenixTests\RegistryMapping";

        [RegistryKey(Key = "HKCU", Path = KEY_PATH)]
        public class MappedSettings
        {
            [RegistryValue(Value = "Name", DefaultValue = "none")]
            public string Name { get; set; }

            [RegistryValue(Value = "Enabled")]
            public bool Enabled { get; set; }

            [RegistryValue(Value = "Count")]
            public int Count { get; set; }

            [RegistryValue(Value = "Hosts", MultiValueDelimiter = ";")]
            public List<string> Hosts { get; set; }
        }

        [TearDown]
        public void DeleteKey()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\SollenixTests", false);
        }

        [Test]
        public void SettingsSavedToTheRegistryReadBackTyped()
        {
            Registry.CurrentUser.CreateSubKey(KEY_PATH).Dispose();

            RegistryMapper<MappedSettings>.Save(new MappedSettings { Name = "a", Enabled = true, Count = 42, Hosts = new List<string> { "x.example", "", "y.example" } });
            var read = RegistryMapper<MappedSettings>.Get();

            Assert.AreEqual("a", read.Name);
            Assert.IsTrue(read.Enabled);
            Assert.AreEqual(42, read.Count);
            Assert.AreEqual(new[] { "x.example", "y.example" }, read.Hosts);
        }

        [Test]
        public void AMissingKeyGivesTheDefaults()
        {
            var read = RegistryMapper<MappedSettings>.Get();

            Assert.AreEqual("none", read.Name);
            Assert.IsFalse(read.Enabled);
            Assert.AreEqual(0, read.Count);
            Assert.IsEmpty(read.Hosts);
        }
    }
}
