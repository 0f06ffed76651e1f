/*
 * Builds the XML payload for a Windows toast notification from a title, a description and a logo
 * image path. Build asks GetTemplateContent for a platform template, chosen by how many text
 * fields are set, and then writes the notification id, the text and the image source into that
 * document. Any exception while building is logged as a warning and turned into a null result, so
 * callers must handle null. The properties are plain fields and must be set before Build is
 * called.
 */
using System;
using Sollenix.UI.Utils;
using SolleNix.Utils.Logging;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace Sollenix.UI.Toast
{
    public partial class WindowsToastContentBuilder
    {
        private string notificationId;
        private string title;
        private string description;
        private string logoImagePath;
        
        public string NotificationId
        {
            get { return notificationId; }
            set { notificationId = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }   

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string LogoImagePath
        {
            get { return logoImagePath; }
            set { logoImagePath = value; }
        }

        public XmlDocument Build()
        {
            try
            {
                XmlDocument toast = GetTemplateContent();

                // A null template means either the input was not enough or the platform call
                // failed, and both cases have already been logged at verbose level.
                if (toast == null)
                {
                    return null;
                }

                SetNotificationId(toast, NotificationId);

                // The title goes into the text element with id 1 and the description into id 2.
                SetText(toast, 1, Title);
                SetText(toast, 2, Description);
                SetImage(toast, LogoImagePath);
                
                return toast;
            }
            catch(Exception ex)
            {
                Logger.Warn("Error while building toast content: {0}.", ex);
                return null;
            }
        }

        private XmlDocument GetTemplateContent()
        {
            int textNodesCount = 0;
            ToastTemplateType tempate;
            // A logo path is required, plus at least one of title or description, before any
            // template is requested.
            if ((string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Description)) || string.IsNullOrEmpty(LogoImagePath))
            {
                Logger.Verbose("Title and description are not set, or path to the logo is not set.");
                return null;
            }

            if (!string.IsNullOrEmpty(Title))
            {
                textNodesCount++;
            }

            if (!string.IsNullOrEmpty(Description))
            {
                textNodesCount++;
            }

            // With title "Update" and an empty description the count is 1, which picks the
            // single-text template; with both set the count is 2.
            if (textNodesCount == 1)
            {
                tempate = ToastTemplateType.ToastImageAndText01;
            }
            else
            {
                tempate = ToastTemplateType.ToastImageAndText02;
            }
            try
            {
                var toast = global::Windows.UI.Notifications.ToastNotificationManager.GetTemplateContent(tempate);
                return toast;
            }
            catch (Exception ex)
            {
                Logger.Verbose(
                    "Can't get template content for the notification: title - \"{0}\", description  \"{1}\", error - {2}",
                    Title, Description, ex);
                return null;
            }
        }

        private void SetText(XmlDocument toastTemplate, int id, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // For id 2 this gives "//text[@id=2]".
            string xPath = string.Format("//text[@id={0}]", id);
            IXmlNode toastNode = toastTemplate.SelectSingleNode(xPath);
            var toastText = toastTemplate.CreateTextNode(text);
            toastNode.AppendChild(toastText);
        }

        /// <summary>
        /// Puts the path into the src attribute of the template's image element with id 1.
        /// </summary>
        private void SetImage(XmlDocument toastTemplate, string path)
        {
            ((XmlElement)toastTemplate.SelectSingleNode("//image[@id=1]")).SetAttribute("src", path);
        }
    }
}
