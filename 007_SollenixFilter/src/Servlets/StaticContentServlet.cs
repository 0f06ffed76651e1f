/*
 * Answers GET requests under the assistant path from a StaticResourceManager. A resource found by
 * URI is returned with its content type and status 200; otherwise a fixed UTF-8 Not Found page is
 * sent with 404. The proxy replaces this servlet when the manager changes, since the manager is
 * fixed at construction.
 */
using System;
using System.IO;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Filter.Assistant;
using Sollenix.Http.Server;

namespace Sollenix.Filter.Servlets
{
	/// <summary>
	/// Mapped to /sollenix-ajax-crossdomain-hack/assistant*, serves static resources
	/// </summary>
	public class StaticContentServlet : HttpServlet
	{
		private readonly StaticResourceManager m_StaticResourceManager;
		private readonly byte[] m_NotFoundHtml = Encoding.UTF8.GetBytes("<html><h1>Not Found</h1></html>");

		public StaticContentServlet(StaticResourceManager staticResourceManager)
		{
			m_StaticResourceManager = staticResourceManager;
		}

		protected override void DoGet(HttpServerContext context)
		{
			context.Response.Headers.SetHeader("Server", "Sollenix");
			SetCloseConnectionHeaders(context.Response);

			try
			{
				StaticResource staticResource = m_StaticResourceManager.GetResourceByUri(context.Request.RequestUri);
				context.Response.StatusCode = staticResource != null ? 200 : 404;
				context.Response.ContentType = staticResource != null ? staticResource.ContentType : "text/html; charset=utf-8";
				context.Response.StatusDescription = staticResource != null ? "OK" : "Not Found";
				// Content-Length comes from the same byte array that is written next, so header
				// and body agree.
				context.Response.ContentLength = staticResource != null ? staticResource.Data.Length : m_NotFoundHtml.Length;

				if (staticResource != null)
				{
					IoUtils.Write(context.Response.ResponseStream, staticResource.Data, 0, staticResource.Data.Length);
				}
				else
				{
					IoUtils.Write(context.Response.ResponseStream, m_NotFoundHtml, 0, m_NotFoundHtml.Length);
				}

				context.Response.Flush();
			}
			catch (IOException)
			{
				//Connection cancelled - do nothing
			}
			catch (Exception ex)
			{
				// Other failures only set a 500 status and log the error; no body is written here.
				context.Response.StatusCode = 500;
				context.Response.StatusDescription = "Internal server error";
				Logger.Warn("Error on DoGet: {0}", ex.FormatException());
			}
		}
	}
}
