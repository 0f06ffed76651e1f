/*
 * Checks that LicenseInfo, built from an ApplicationStatusDto whose key status is CODENOTEXIST,
 * reports NotExist and no subscription. It does so even though the DTO's status text reads
 * "Active" and a past-due monthly subscription is attached.
 */
using NUnit.Framework;
using Sollenix.Commons.Backend.Dto;
using SubscriptionStatusDto = Sollenix.Global.Backend.Dto.SubscriptionStatusDto;
using Sollenix.Global.Model.License;

namespace Sollenix.Tests.Models
{
    [TestFixture]
    public class LicenseInfoTests
    {
        [Test]
        public void AKeyTheServerDoesNotKnowNeverReadsAsActive()
        {
            var dto = new ApplicationStatusDto
            {
                Status = "Active",
                ApplicationKeyStatus = ApplicationKeyStatusDto.CODENOTEXIST,
                SubscriptionStatus = new SubscriptionStatusDto { Status = SubscriptionStatusDto.CODE_PAST_DUE, Duration = SubscriptionStatusDto.DURATION_MONTHLY }
            };

            var info = new LicenseInfo(dto);

            // The key status decides the result; the "Active" status string and the subscription
            // data in the DTO do not.
            Assert.AreEqual(LicenseStatus.NotExist, info.Status);
            Assert.IsFalse(info.HasSubscription);
            Assert.AreEqual(Sollenix.Commons.Model.License.ApplicationKeyStatus.NotExists, info.ApplicationKeyStatus);
        }
    }
}
