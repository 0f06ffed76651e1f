// Stand-in for ICSharpCode.AvalonEdit (not served): syntax highlighting definitions by name.
// This plain editor draws no colours.
using System.Xml;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>
    /// Resolves the definitions a definition refers to; this plain editor keeps none.
    /// </summary>
    public class HighlightingManager
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        /// <summary>
        /// Reads an .xshd definition; only its name is kept.
        /// </summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager resolver)
        {
            reader.MoveToContent();
            return new NamedDefinition(reader.GetAttribute("name"));
        }

        private sealed class NamedDefinition : IHighlightingDefinition
        {
            public NamedDefinition(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }
}
