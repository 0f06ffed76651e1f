/*
 * Holds one script's name and a string-to-string property map. The class is marked Obsolete and
 * keeps no logic beyond its constructor.
 */
using System;
using System.Collections.Generic;

namespace Sollenix.Service.Userscripts
{
    [Obsolete("Don't use this storage, as it was used only in 6.X version and earlier, and now - only for compatibility reasons")]
    public class UserscriptGmStorage
    {
        private string _scriptName;
        private Dictionary<string, string> _properties;

        public UserscriptGmStorage()
        {
            // Starts with an empty map so Properties is non-null after construction. The setter
            // can still replace it with null.
            Properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// Remains null until assigned.
        /// </summary>
        public string ScriptName
        {
            get { return _scriptName; }
            set { _scriptName = value; }
        }

        public Dictionary<string, string> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
    }
}
