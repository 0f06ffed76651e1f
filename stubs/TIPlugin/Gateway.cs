// Stand-in for the gateway's own interfaces and message objects that the plug-in uses (the TIPlugin SDK's
// ITrafInspAdmin and ITIPlugInLic3, and the gateway type library's HTTP message and user interfaces);
// see TIServicePlugin.cs.
using System.Collections.Generic;
using Sollenix.TrafInsp.Plugin;
using TrafInsp;

namespace TIPlugin
{
    public interface ITrafInspAdmin
    {
        IPackageBuilder CreatePackage(string package);

        object GetList(APIListType listType, string obj, object param, ConfigAttrLevelType attrLevel);

        object GetConfig(ConfigRequestType requestType, object param1, object param2);

        int CheckDesc(APIListType listType, string obj, string value);
    }

    public interface ITIPlugInLic3
    {
        void UpdateLicMode(IActivate aService);
    }
}

namespace TrafInsp
{
    public interface IUserDefs
    {
    }

    public interface IHTTPMessage
    {
    }

    /// <summary>A proxied HTTP request as the gateway hands it over.</summary>
    public class HTTPRequest : IHTTPMessage
    {
        public HTTPRequest(string method, string url)
        {
            Method = method;
            URL = url;
            Headers = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        }

        public string Method { get; private set; }

        public string URL { get; private set; }

        public Dictionary<string, string> Headers { get; private set; }

        public string HeaderGetValueByName(string headerName)
        {
            string value;
            return headerName != null && Headers.TryGetValue(headerName, out value) ? value : null;
        }
    }

    /// <summary>A proxied HTTP response as the gateway hands it over.</summary>
    public class HTTPResponse : IHTTPMessage
    {
        public HTTPResponse(int statusCode)
        {
            StatusCode = statusCode;
            Headers = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        }

        public int StatusCode { get; private set; }

        public Dictionary<string, string> Headers { get; private set; }

        public string HeaderGetValueByName(string headerName)
        {
            string value;
            return headerName != null && Headers.TryGetValue(headerName, out value) ? value : null;
        }
    }
}
