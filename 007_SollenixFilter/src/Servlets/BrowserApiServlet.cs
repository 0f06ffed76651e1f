/*
 * Serves GET requests on the api path by passing the query parameters to BrowserApi. It copies the
 * result's status code, description and headers into the response, whose body is always empty.
 * BrowserApiEventArgs pairs a host with a rule string.
 */
using System;
using System.Collections.Generic;
using Sollenix.Filter.Assistant;
using Sollenix.Http.Server;

namespace Sollenix.Filter.Servlets
{
	public class BrowserApiEventArgs : EventArgs
	{
		public BrowserApiEventArgs(string host, string rule)
		{
			Rule = rule;
			Host = host;
		}

		public string Rule { get; private set; }

		public string Host { get; private set; }
	}

	public class BrowserApiServlet : HttpServlet
	{
		private readonly BrowserApi m_BrowserApi;

		public BrowserApiServlet(BrowserApi browserApi)
		{
			// Null is refused here so DoGet can call the API without checking.
			if (browserApi == null)
			{
				throw new ArgumentNullException("browserApi");
			}

			m_BrowserApi = browserApi;
		}

		protected override void DoGet(HttpServerContext context)
		{
			Dictionary<string, string> parameters = context.Request.Parameters;
			AssistantApiResult result = m_BrowserApi.ExecuteApiCommand(parameters);
			context.Response.StatusCode = result.StatusCode;
			context.Response.StatusDescription = result.StatusDescription;
			if (result.Headers != null)
			{
				foreach (var header in result.Headers)
				{
					context.Response.Headers.SetHeader(header.Key, header.Value);
				}
			}
			context.Response.ContentLength = 0;
			context.Response.ResponseStream.Flush();
		}
	}
}
