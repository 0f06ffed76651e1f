namespace Sollenix.Commons.Rest
{
    /// <summary>
    /// The request context of SolleNix.Utils.Rest under the namespace of the REST client and its
    /// subclasses, which receive it in BeforeRequest and AfterResponse.
    /// </summary>
    public class RequestContext : SolleNix.Utils.Rest.RequestContext
    {
        public RequestContext(string requestUrl, string method)
            : base(requestUrl, method)
        {
        }
    }
}
