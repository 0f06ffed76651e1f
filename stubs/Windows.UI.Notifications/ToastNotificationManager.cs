// Stand-in for the WinRT toast API (Windows.UI.Notifications, Windows 8+, not served): the toast
// templates the UI's toast content builder fills (an image with id 1 and one or two texts by id).
using Windows.Data.Xml.Dom;

namespace Windows.UI.Notifications
{
    public enum ToastTemplateType
    {
        ToastImageAndText01,
        ToastImageAndText02
    }

    public static class ToastNotificationManager
    {
        /// <summary>
        /// Gets an empty toast of the template: the image, then as many text elements as its name ends with
        /// </summary>
        public static XmlDocument GetTemplateContent(ToastTemplateType type)
        {
            var texts = type == ToastTemplateType.ToastImageAndText01 ? 1 : 2;
            var xml = "<toast><visual><binding template=\"" + type + "\"><image id=\"1\" src=\"\"/>";
            for (var id = 1; id <= texts; id++)
            {
                xml += "<text id=\"" + id + "\"></text>";
            }

            var document = new XmlDocument();
            document.LoadXml(xml + "</binding></visual></toast>");
            return document;
        }
    }
}
