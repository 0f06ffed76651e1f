/*
 * Static checks that classify a WPF KeyEventArgs by comparing its Key and, for the modifier
 * variants, reading the live Keyboard.Modifiers state at call time rather than anything stored in
 * the event. Modifier tests use bit masks, so extra held modifiers do not prevent a match:
 * Ctrl+Shift+S also satisfies IsCtrlWithKey(e, Key.S).
 */
using System.Windows.Input;

namespace Sollenix.Helpers
{
    public static class KeyboardHelper
    {
        public static bool IsCtrlWithKey(KeyEventArgs keyEventArgs, Key key)
        {
            // Only the Control bit is masked, so Ctrl+Alt+K passes IsCtrlWithKey(e, Key.K) too.
            return keyEventArgs.Key == key && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
        }

        public static bool IsShiftWithKey(KeyEventArgs keyEventArgs, Key key)
        {
            return keyEventArgs.Key == key && (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }

        public static bool IsCtrlShiftWithKey(KeyEventArgs keyEventArgs, Key key)
        {
            const ModifierKeys modifierKeys = ModifierKeys.Shift | ModifierKeys.Control;
            // Both bits must be set: Ctrl alone masks to Control only, which differs from the
            // combined constant, so pressed is false.
            var pressed = (modifierKeys & Keyboard.Modifiers) == modifierKeys;

            return key == keyEventArgs.Key && pressed;
        }

        public static bool IsEsc(KeyEventArgs keyEventArgs)
        {
            return keyEventArgs.Key == Key.Escape;
        }

        public static bool IsDel(KeyEventArgs keyEventArgs)
        {
            return keyEventArgs.Key == Key.Delete;
        }

        public static bool IsSpace(KeyEventArgs keyEventArgs)
        {
            return keyEventArgs.Key == Key.Space;
        }

        public static bool IsEnter(KeyEventArgs keyEventArgs)
        {
            // In WPF, Key.Return and Key.Enter share one enum value, so this matches either name.
            return keyEventArgs.Key == Key.Return;
        }

        public static bool IsDownArrow(KeyEventArgs keyEventArgs)
        {
            return keyEventArgs.Key == Key.Down;
        }

        public static bool IsUpArrow(KeyEventArgs keyEventArgs)
        {
            return keyEventArgs.Key == Key.Up;
        }

        public static bool IsCtrlPressed()
        {
            // Needs no event argument, so it also works inside mouse or other non-keyboard
            // handlers.
            return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
        }
    }
}
