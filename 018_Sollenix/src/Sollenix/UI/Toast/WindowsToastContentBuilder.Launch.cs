using Windows.Data.Xml.Dom;

namespace Sollenix.UI.Toast
{
    public partial class WindowsToastContentBuilder
    {
        /// <summary>
        /// The toast hands its launch text back to the activation handler, which reads the notification id from it.
        /// </summary>
        private static void SetNotificationId(XmlDocument toast, string id)
        {
            ((XmlElement)toast.SelectSingleNode("/toast")).SetAttribute("launch", id);
        }
    }
}
