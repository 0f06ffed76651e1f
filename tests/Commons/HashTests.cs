using System.Text;
using NUnit.Framework;
using Sollenix.Commons.Cryptography;
using Sollenix.Commons.Utils;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class HashTests
    {
        [Test]
        public void Sha256HexIsUpperCaseAndParsesBack()
        {
            string hash = Sha256Utils.ComputeHashString(Encoding.ASCII.GetBytes("abc"));
            Assert.AreEqual("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", hash);
            CollectionAssert.AreEqual(Sha256Utils.ComputeHash(Encoding.ASCII.GetBytes("abc")), HexUtils.HexToByte(hash.ToLowerInvariant()));
            Assert.Throws<System.FormatException>(() => HexUtils.HexToByte("ABC"));
        }
    }
}
