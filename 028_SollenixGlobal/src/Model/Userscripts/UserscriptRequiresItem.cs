using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Userscripts
{
    /// <summary>
    /// Contains list of required URL`s and userscript content
    /// </summary>
    [DataContract]
    public class UserscriptRequiresItem
    {
        /// <summary>
        /// Pairs a required URL with the text fetched from it. Both are stored exactly as given,
        /// without validation, and either may be null.
        /// </summary>
        private string _requiresUrl;
        private string _requiresContent;

        /// <summary>
        /// Needed so serializers and object initializers can create an empty item and set the
        /// properties later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptRequiresItem() { }

        /// <summary>
        /// Argument order is url first, then content; swapping them compiles silently because both
        /// are strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptRequiresItem(string url, string content)
        {
            _requiresUrl = url;
            _requiresContent = content;
        }

        /// <summary>
        /// Specifies url, which is necessary to run this userscript
        /// </summary>
        [DataMember]
        public string RequiresUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _requiresUrl; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _requiresUrl = value; }
        }

        /// <summary>
        /// Specifies content from required URL
        /// </summary>
        [DataMember]
        public string RequiresContent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _requiresContent; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _requiresContent = value; }
        }
    }
}
