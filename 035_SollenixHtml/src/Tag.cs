using System.Collections.Generic;
using System.Text;

namespace Sollenix.Html
{
    /// <summary>
    /// Parsed HTML tag structure
    /// </summary>
    public class Tag
    {
        /// <summary>
        /// Tag localname, e.g. 'div'
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Start index of tag string in ParsingContext buffer
        /// </summary>
        public int StartIdx { get; set; }

        /// <summary>
        /// End index of tag string in ParsingContext buffer
        /// </summary>
        public int EndIdx { get; set; }

        /// <summary>
        /// List with tag attributes
        /// </summary>
        public List<HtmlAttribute> Attributes { get; set; }

        /// <summary>
        /// Type: start, void or end tag
        /// </summary>
        public TagType Type { get; set; }

        /// <summary>
        /// Content of named attribute
        /// </summary>
        /// <param name="attributeName">Name of searched attribute</param>
        /// <returns>Found value or null</returns>
        public string this[string attributeName]
        {
            get
            {
                // Name matching is exact and case sensitive; parsed names are already lower-case,
                // so lookups should use lower-case names.
                if(Attributes == null || Attributes.Count == 0)
                {
                    return null;
                }

                // With duplicate attributes the first one wins.
                foreach(var attr in Attributes)
                {
                    if(attr.Name == attributeName)
                    {
                        return attr.Value;
                    }
                }

                return null;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("<");
            if(Type == TagType.EndTag)
            {
                sb.Append("/");
            }
            sb.Append(Name);
            if(Attributes != null)
            {
                foreach(var attr in Attributes)
                {
                    sb.Append(" ");
                    sb.Append(attr.ToString());
                }    
            }
            // A void tag is written with "/>" even if it was parsed as "<br />", and values are
            // written as HtmlAttribute formats them, so output may differ from the source bytes.
            if (Type == TagType.Void)
            {
                sb.Append("/");
            }
            sb.Append(">");

            return sb.ToString();
        }
    }

    /// <summary>
    /// Kind of tag opening
    /// </summary>
    public enum TagType
    {
        StartTag,
        EndTag,
        Void
    }
}
