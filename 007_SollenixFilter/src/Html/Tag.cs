namespace Sollenix.Filter.Html
{
    using HtmlAttribute = Sollenix.Html.HtmlAttribute;
    using System.Collections.Generic;
    using System.Text;
    
    /// <summary>
    /// Html Tag
    /// </summary>
    public class Tag
    {
        /// <summary>
        /// Gets or sets Name of the tag
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Start index of the tag in HTML code
        /// </summary>
        public int StartIdx { get; set; }

        /// <summary>
        /// End index of the tag in HTML code
        /// </summary>
        public int EndIdx { get; set; }

        /// <summary>
        /// Gets tag attributes
        /// </summary>
        public List<HtmlAttribute> Attributes { get; private set; }

        /// <summary>
        /// Value indicating whether this tag is start tag, void tag or closed tag
        /// </summary>
        public TagType Type { get;set; }

        /// <summary>
        /// Adds new attribute to the tag
        /// </summary>
        /// <param name="attribute">Attribute to add</param>
        public void AddAttribute(HtmlAttribute attribute)
        {
            if (this.Attributes == null)
            {
                this.Attributes = new List<HtmlAttribute>();
            }

            this.Attributes.Add(attribute);
        }

        /// <summary>
        /// Gets attrinute value for specified attribute name
        /// </summary>
        /// <param name="attributeName">attribute name</param>
        /// <returns>attribute value</returns>
        public string this[string attributeName]
        {
            get
            {
                if (this.Attributes == null || this.Attributes.Count == 0)
                {
                    return null;
                }

                foreach (HtmlAttribute att in this.Attributes)
                {
                    if (att.Name == attributeName)
                    {
                        return att.Value;        
                    }
                }
                
                return null;
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<");

            if (this.Type == TagType.EndTag)
            {
                sb.Append("/");
            }

            sb.Append(this.Name);

            if (this.Attributes != null)
            {
                foreach (HtmlAttribute attribute in this.Attributes)
                {
                    sb.Append(" ");
                    sb.Append(attribute);
                }
            }

            if (this.Type == TagType.Void)
            {
                sb.Append("/");
            }

            sb.Append(">");

            return sb.ToString();
        }
    }
}
