/*
 * Exposes a close action as a get-only ICommand that each implementer supplies.
 */
using System.Windows.Input;

namespace Presentation
{
    internal interface IClosableWindow
    {
        ICommand CloseCommand { get; }
    }
}
