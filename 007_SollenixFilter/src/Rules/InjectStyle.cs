/*
 * Stylesheet variant of InjectObject: stores the text as UTF-8 CSS and references it from a
 * self-closing link tag carrying stylesheet attributes.
 */
using System;
using System.Text;

namespace Sollenix.Filter.Rules
{
    public class InjectStyle : InjectObject
    {
        #region Ctor

        public InjectStyle(string name, string content, DocumentLocation runAt)
            : base(name, "link", true, runAt, "text/css", content == null ? null : Encoding.UTF8.GetBytes(content))
        {
            SetAttribute("media", "all");
            SetAttribute("rel", "stylesheet");
            SetAttribute("type", "text/css");
            SetAttribute("charset", "utf-8");
        }

        #endregion

        #region Public properties

        /// <summary>
        /// As with scripts, href gets a "?rand=" tick suffix on every set, and the getter returns
        /// it with that suffix.
        /// </summary>
        public override string ObjectPath
        {
            get { return GetAttribute("href"); }
            set { SetAttribute("href", value + "?rand=" + DateTime.Now.Ticks); }
        }

        #endregion
    }
}
