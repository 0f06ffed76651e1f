/*
 * Plain mutable holder for a userscript's name, source text and header lists. Include, exclude and
 * match patterns are kept as Wildcard lists, while grant, connect and requires entries stay as raw
 * strings. Fields have no initializers, so every list is null until assigned.
 */
using System.Collections.Generic;
using SolleNix.Utils.Common;

namespace Sollenix.Service.Userscripts
{
    public class Userscript : IUserscript
    {
        /// <summary>
        /// Backing fields are reachable only through the matching properties below. No field is
        /// copied or validated on set.
        /// </summary>
        private string _name;
        private string _content;
        /// <summary>
        /// Include, Exclude and Match share the same element type. Callers must handle null for any
        /// of them that was never set.
        /// </summary>
        private List<Wildcard> _include;
        private List<Wildcard> _exclude;
        private List<Wildcard> _match;
        /// <summary>
        /// Grant, Connect and Requires keep their entries exactly as assigned, with no parsing or
        /// de-duplication here.
        /// </summary>
        private List<string> _grant;
        private List<string> _connect;
        private List<string> _requires;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public List<Wildcard> Include
        {
            get { return _include; }
            set { _include = value; }
        }

        public List<Wildcard> Exclude
        {
            get { return _exclude; }
            set { _exclude = value; }
        }

        public List<Wildcard> Match
        {
            get { return _match; }
            set { _match = value; }
        }

        public List<string> Grant
        {
            get { return _grant; }
            set { _grant = value; }
        }

        public List<string> Connect
        {
            get { return _connect; }
            set { _connect = value; }
        }

        public List<string> Requires
        {
            get { return _requires; }
            set { _requires = value; }
        }
    }
}
