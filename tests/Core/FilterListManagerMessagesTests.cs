/*
 * Serialises protobuf messages of the filter_list_manager package to bytes and parses them back,
 * checking that values, optional-field presence and the error oneof survive the round trip.
 */
using FilterListManager;
using Google.Protobuf;
using NUnit.Framework;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The filter list manager API messages against the serialized descriptor they are built on.
    /// </summary>
    [TestFixture]
    public class FilterListManagerMessagesTests
    {
        [Test]
        public void RequestAndResponseRoundTripThroughTheWireFormat()
        {
            var request = new InstallCustomFilterListRequest { DownloadUrl = "https://filters.example/list.txt", IsTrusted = true, Title = "List" };
            var parsed = InstallCustomFilterListRequest.Parser.ParseFrom(request.ToByteArray());
            Assert.AreEqual(request, parsed);
            // Title was set and Description was not, so after parsing only HasTitle is true; field
            // presence is carried over the wire, not only values.
            Assert.IsTrue(parsed.HasTitle);
            Assert.IsFalse(parsed.HasDescription);

            var response = new GetFullFilterListByIdResponse
            {
                FilterList = new FullFilterList { Id = 7, Title = "Custom", Rules = new FilterListRules { FilterId = 7, Rules = { "||ads.example^" } } },
                Error = new AGOuterError { DatabaseNotAvailable = new DatabaseNotAvailableError() }
            };
            var parsedResponse = GetFullFilterListByIdResponse.Parser.ParseFrom(response.ToByteArray());
            Assert.AreEqual("||ads.example^", parsedResponse.FilterList.Rules.Rules[0]);
            // ErrorCase tells which branch of the error oneof was set; DatabaseNotAvailable
            // survives even though its message has no fields.
            Assert.AreEqual(AGOuterError.ErrorOneofCase.DatabaseNotAvailable, parsedResponse.Error.ErrorCase);
            // The full name is the package followed by the message name.
            Assert.AreEqual("filter_list_manager.GetFullFilterListByIdResponse", GetFullFilterListByIdResponse.Descriptor.FullName);
        }
    }
}
