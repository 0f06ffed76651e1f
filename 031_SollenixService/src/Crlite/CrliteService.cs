/*
 * Binds the shared maintainer base to the CRLite callback: InitMaintainer builds a
 * CRLiteMaintainer, and errors name it "Crlite".
 */
using Sollenix.Core.Api.Common;
using Sollenix.Core.Api.CRLite;
using Sollenix.Service.Common;

namespace Sollenix.Service.Crlite
{
    public class CrliteService : BaseMaintainerService<ICRLiteHttpRequestCallback>, ICrliteService
    {
        protected override string MaintainerName => "Crlite";

        protected override IBaseMaintainer CreateMaintainer(ICRLiteHttpRequestCallback callback)
        {
            return new CRLiteMaintainer(callback);
        }
    }
}
