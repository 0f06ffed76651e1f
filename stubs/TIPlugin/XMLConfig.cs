// Stand-in for the gateway SDK's XML configuration base (TIPlugin.XMLConfig, TIPlugin.XMLUtils); see
// TIServicePlugin.cs. A configuration is one XML element named GetXMLElName(), kept in the plug-in's folder.
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using TrafInsp;

namespace TIPlugin
{
    public abstract class XMLConfig
    {
        private readonly TIServicePlugin plugin;

        protected XMLConfig(TIServicePlugin plugin)
        {
            this.plugin = plugin;
        }

        public virtual void SetDefault() { }

        public abstract string GetXMLElName();

        protected abstract void SetFromXML(XmlElement xmlNode);

        protected abstract void GetToXML(XmlElement xmlNode, object param1, object param2, ConfigAttrLevelType attrLevel);

        private string DefaultPath()
        {
            return Path.Combine(plugin.PluginPath ?? ".", GetXMLElName() + ".xml");
        }

        /// <summary>Defaults, then the saved element if the plug-in's folder holds one.</summary>
        public void Load()
        {
            SetDefault();
            var path = DefaultPath();
            if (!File.Exists(path))
                return;
            var xml = new XmlDocument();
            xml.Load(path);
            SetFromXML(xml.DocumentElement);
        }

        public XmlElement ToXml(ConfigAttrLevelType attrLevel)
        {
            var xml = new XmlDocument();
            var element = xml.CreateElement(GetXMLElName());
            xml.AppendChild(element);
            GetToXML(element, null, null, attrLevel);
            return element;
        }

        public void Save(bool force, string savePath)
        {
            ToXml(ConfigAttrLevelType.conf_AttrLevelForSave).OwnerDocument.Save(string.IsNullOrEmpty(savePath) ? DefaultPath() : savePath);
        }

        public void SaveRequest()
        {
            Save(true, null);
        }
    }

    public static class XMLUtils
    {
        public static string BoolToAttr(bool value)
        {
            return value ? "1" : "0";
        }

        public static string DateTimeToXSD(DateTime value)
        {
            return value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static void SetFromXMLAttr(XmlElement xmlNode, string name, ref bool value)
        {
            var attr = xmlNode.GetAttributeNode(name);
            if (attr != null)
                value = attr.Value != BoolToAttr(false) && !"false".Equals(attr.Value, StringComparison.OrdinalIgnoreCase);
        }

        public static void SetFromXMLAttr(XmlElement xmlNode, string name, ref int value)
        {
            var attr = xmlNode.GetAttributeNode(name);
            if (attr != null)
                value = int.Parse(attr.Value, CultureInfo.InvariantCulture);
        }

        public static void SetFromXMLAttr(XmlElement xmlNode, string name, ref string value)
        {
            var attr = xmlNode.GetAttributeNode(name);
            if (attr != null)
                value = attr.Value;
        }
    }
}
