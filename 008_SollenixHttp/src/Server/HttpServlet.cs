/*
 * Base class for request handlers. ServiceRequest sends POST to DoPost and GET to DoGet, which
 * subclasses override. Any other method, and any handler that is not overridden, gets an empty 204
 * reply that closes the connection.
 */
using Sollenix.Http.Protocol;

namespace Sollenix.Http.Server
{
    public abstract class HttpServlet
    {
        public virtual void ServiceRequest(HttpServerContext context)
        {
            // The match is case-sensitive, so "get" goes to the default branch.
            switch (context.Request.Method)
            {
                case "POST":
                    DoPost(context);
                    break;
                case "GET":
                    DoGet(context);
                    break;
                default:
                    ReturnNoContent(context);
                    break;
            }
        }

        void ReturnNoContent(HttpServerContext context)
        {
            SetCloseConnectionHeaders(context.Response);
            context.Response.Headers.SetHeader("Server", "Sollenix Http Servlet");
            context.Response.StatusCode = 204;
            context.Response.StatusDescription = "No Content";
        }

        protected virtual void DoPost(HttpServerContext context)
        {
            ReturnNoContent(context);
        }

        protected virtual void DoGet(HttpServerContext context)
        {
            ReturnNoContent(context);
        }

        protected void SetCloseConnectionHeaders(HttpResponse response)
        {
            // Clears TransferEncoding and KeepAlive so that the only connection signal left is
            // Connection: close.
            response.TransferEncoding = null;
            response.Connection = "close";
            response.KeepAlive = null;
        }
    }
}
