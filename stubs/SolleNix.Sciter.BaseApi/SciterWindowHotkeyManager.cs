// Stand-in for the Sciter window's hotkey helper (part of the engine host, not rebuilt): it keeps the
// hotkeys the program adds; with no engine window there are no key presses to run them.
namespace SolleNix.Sciter.BaseApi.Helpers.HotkeysHelper
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Windows.Input;

    public class SciterWindowHotkeyManager : IDisposable
    {
        private readonly Dictionary<(ModifierKeys, Keys), Action> m_Hotkeys = new Dictionary<(ModifierKeys, Keys), Action>();

        public void AddHotkey(ModifierKeys modifiers, Keys key, Action action, bool sendFeedback = false)
        {
            m_Hotkeys[(modifiers, key)] = action;
        }

        public void Dispose()
        {
            m_Hotkeys.Clear();
        }
    }
}
