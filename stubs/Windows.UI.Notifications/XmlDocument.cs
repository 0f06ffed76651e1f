// Stand-in for the WinRT XML DOM (Windows.Data.Xml.Dom, Windows 8+, not served): the members the UI's
// toast content builder calls, handed on to System.Xml.
namespace Windows.Data.Xml.Dom
{
    /// <summary>
    /// A node of the toast content
    /// </summary>
    public interface IXmlNode
    {
        IXmlNode AppendChild(IXmlNode newChild);
    }

    /// <summary>
    /// A node that wraps a System.Xml node
    /// </summary>
    public class XmlNodeBase : IXmlNode
    {
        internal XmlNodeBase(System.Xml.XmlNode node)
        {
            Node = node;
        }

        internal System.Xml.XmlNode Node { get; }

        public IXmlNode AppendChild(IXmlNode newChild)
        {
            Node.AppendChild(((XmlNodeBase)newChild).Node);
            return newChild;
        }

        internal static IXmlNode Wrap(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                return null;
            }

            var element = node as System.Xml.XmlElement;
            return element != null ? new XmlElement(element) : new XmlNodeBase(node);
        }
    }

    public class XmlElement : XmlNodeBase
    {
        internal XmlElement(System.Xml.XmlElement element) : base(element)
        {
        }

        public void SetAttribute(string attributeName, string attributeValue)
        {
            ((System.Xml.XmlElement)Node).SetAttribute(attributeName, attributeValue);
        }
    }

    public class XmlText : XmlNodeBase
    {
        internal XmlText(System.Xml.XmlText text) : base(text)
        {
        }
    }

    public class XmlDocument : XmlNodeBase
    {
        public XmlDocument() : base(new System.Xml.XmlDocument())
        {
        }

        private System.Xml.XmlDocument Document => (System.Xml.XmlDocument)Node;

        public void LoadXml(string xml)
        {
            Document.LoadXml(xml);
        }

        public string GetXml()
        {
            return Document.OuterXml;
        }

        public IXmlNode SelectSingleNode(string xpath)
        {
            return Wrap(Document.SelectSingleNode(xpath));
        }

        public XmlText CreateTextNode(string data)
        {
            return new XmlText(Document.CreateTextNode(data));
        }
    }
}
