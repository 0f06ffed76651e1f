namespace Sollenix.UI.Properties {
    /// <summary>
    ///   The filtering log details tabs' titles, the preview's search result text and its syntax highlightings; no other
    ///   Resources file holds them (the data is not in the first commit). The highlightings are XSHD markup, which the
    ///   preview reads when it is built: written here in their plainest form, the language's name with no rules.
    /// </summary>
    public partial class Resources {
        
        private static string SyntaxHighlight(string languageName) {
            return "<SyntaxDefinition name=\"" + languageName + "\" xmlns=\"http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008\"><RuleSet /></SyntaxDefinition>";
        }
        
        public static string HtmlFilteringLogSyntaxHighlight {
            get {
                return SyntaxHighlight("HTML");
            }
        }
        
        public static string CssFilteringLogSyntaxHighlight {
            get {
                return SyntaxHighlight("CSS");
            }
        }
        
        public static string JavaScriptFilteringLogSyntaxHighlight {
            get {
                return SyntaxHighlight("JavaScript");
            }
        }
        
        public static string XmlFilteringLogSyntaxHighlight {
            get {
                return SyntaxHighlight("XML");
            }
        }
        
        public static string FilteringLogPreviewSearchTextFoundResultsTemplate {
            get {
                return ResourceManager.GetString("FilteringLogPreviewSearchTextFoundResultsTemplate", resourceCulture);
            }
        }
        
        public static string GeneralFilteringLogRecordDetailsTab {
            get {
                return ResourceManager.GetString("GeneralFilteringLogRecordDetailsTab", resourceCulture);
            }
        }
        
        public static string NetworkFilteringLogRecordDetailsTab {
            get {
                return ResourceManager.GetString("NetworkFilteringLogRecordDetailsTab", resourceCulture);
            }
        }
    }
}
