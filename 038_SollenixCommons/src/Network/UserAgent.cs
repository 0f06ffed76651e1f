using System;
using Sollenix.Filter.Http;

namespace Sollenix.Commons.Network
{
    /// <summary>
    /// Represents user agent string value.
    /// </summary>
    /// <remarks>See http://www.useragentstring.com/pages/Browserlist/ </remarks>
    public class UserAgent
    {
        /// <summary>
        /// The User agent string content as is (http header value).         
        /// </summary>        
        private readonly string m_UserAgentValue;

        private readonly Browser m_Browser;

        private readonly Version m_BrowserVersion;

        /// <summary>
        /// The User agent string content as is (http header value).         
        /// </summary>
        public string Value
        {
            get { return m_UserAgentValue; }
        }

        public Browser Browser
        {
            get { return m_Browser; }
        }

        public Version BrowserVersion
        {
            get { return m_BrowserVersion; }
        }

        /// <summary>
        /// Initializes instance of <see cref="UserAgent"/> class.        
        /// </summary>
        /// <param name="userAgentValue"></param>
        public UserAgent(string userAgentValue)
        {
            m_UserAgentValue = userAgentValue;

            m_Browser = Browser.DetectBrowser(userAgentValue);

            if (m_Browser != null)
            {
                m_BrowserVersion = m_Browser.GetVersion(userAgentValue);
            }
        }
    }
}
