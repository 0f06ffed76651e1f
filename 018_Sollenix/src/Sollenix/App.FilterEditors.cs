using System.Windows;
using Sollenix.View.FilterEditor;

namespace Sollenix
{
    /// <summary>
    /// The open filter editor windows (the editors' message boxes take them as owners)
    /// </summary>
    public partial class App
    {
        public static Window DnsFilterEditorView => GetExistingWindow(typeof(DnsFilterEditorView));

        public static Window AdBlockerFilterEditorView => GetExistingWindow(typeof(AdBlockerFilterEditorView));
    }
}
