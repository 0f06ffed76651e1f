/*
 * Script variant of InjectObject: stores the text as UTF-8 JavaScript and references it from a
 * non-void script tag whose src attribute holds the served path.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Sollenix.Filter.Rules
{
    public class InjectScript : InjectObject
    {
        #region Ctor

        public InjectScript(string name, string content, IEnumerable<string> match, IEnumerable<string> include, IEnumerable<string> exclude, DocumentLocation runAt)
            : base(name, "script", false, runAt, "text/javascript", content == null ? null : Encoding.UTF8.GetBytes(content), match, include, exclude)
        {
            SetAttribute("type", "text/javascript");
            SetAttribute("charset", "utf-8");
        }

        public InjectScript(string name, string content, DocumentLocation runAt)
            : this(name, content, null, null, null, runAt)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The setter appends "?rand=" plus the current tick count, so each assignment yields a
        /// different src. The getter returns that full value, query included.
        /// </summary>
        public override string ObjectPath
        {
            get { return GetAttribute("src"); }
            set { SetAttribute("src", value + "?rand=" + DateTime.Now.Ticks); }
        }

        #endregion
    }
}
