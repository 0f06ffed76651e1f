/*
 * Checks that AGCApi.ValidateApi completes without throwing an exception.
 */
using NUnit.Framework;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.Core.Tests.TestApi
{
	[TestFixture]
    public class TestUtils
    {
        [Test]
		public void TestValidateApi()
	    {
			Assert.DoesNotThrow(AGCApi.ValidateApi);
	    }
    }
}
