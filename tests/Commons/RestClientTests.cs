namespace Sollenix.Tests.Commons
{
    using System.Linq;
    using Newtonsoft.Json;
    using NUnit.Framework;
    using Sollenix.Commons.Rest;
    using StandInServers;

    [TestFixture]
    public class RestClientTests
    {
        public class StatusDto
        {
            [JsonProperty("status")]
            public string Status { get; set; }
        }

        /// <summary>A backend client as the service derives its own from the REST base.</summary>
        private class BackendClient : RestClient
        {
            public StatusDto SendStatus(string url, string applicationId, string version)
            {
                return Post<StatusDto>(url, "app_id={0}&version={1}", applicationId, version);
            }
        }

        [Test]
        public void PostSendsUrlEncodedFormAndReadsTheJsonAnswer()
        {
            using (var server = new HttpPostServer())
            {
                server.Responses["/api/status"] = "{\"status\":\"ok\"}";

                var answer = new BackendClient().SendStatus(server.BaseUrl + "/api/status", "a b&c", "1.2");

                var request = server.Requests.Single();
                Assert.AreEqual("POST", request.Method);
                Assert.AreEqual("application/x-www-form-urlencoded", request.ContentType);
                Assert.AreEqual("app_id=a%20b%26c&version=1.2", request.Body);
                Assert.AreEqual("ok", answer.Status);
            }
        }
    }
}
