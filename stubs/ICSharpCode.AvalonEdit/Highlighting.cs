// Stand-in for ICSharpCode.AvalonEdit (not served): syntax highlighting definitions by name.
// Definitions are kept and handed back; this plain editor draws no colours.
using System.Collections.Generic;
using System.Xml;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    public class HighlightingManager
    {
        private readonly Dictionary<string, IHighlightingDefinition> m_Definitions = new Dictionary<string, IHighlightingDefinition>();

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            m_Definitions[name] = highlighting;
        }

        public IHighlightingDefinition GetDefinition(string name)
        {
            return name != null && m_Definitions.TryGetValue(name, out var definition) ? definition : null;
        }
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
