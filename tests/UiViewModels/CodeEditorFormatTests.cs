using NUnit.Framework;
using Sollenix.UI.Helpers;

namespace Sollenix.Tests.UiViewModels
{
    /// <summary>
    /// The code editors' format command (UserscriptEditDialogViewModel, ExtensionEditDialogViewModel)
    /// sends the script through JSBeautifyHelper and shows what comes back.
    /// </summary>
    [TestFixture]
    public class CodeEditorFormatTests
    {
        [Test]
        public void FormatPutsOneStatementOnALineAndIndentsBlocksButLeavesStringsAlone()
        {
            string script = "function f(a){if(a){return 'x;{y}';}for(var i=0;i<2;i++){g(i)\n\n\nh(i);}}";

            Assert.That(JSBeautifyHelper.Beautify(script), Is.EqualTo(
                "function f(a) {\n    if(a) {\n        return 'x;{y}';\n    }\n" +
                "    for(var i=0;i<2;i++) {\n        g(i)\n        h(i);\n    }\n}"));
        }
    }
}
