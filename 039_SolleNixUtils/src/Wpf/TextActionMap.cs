/*
 * Holds one pairing of display text with an action, and is the element type of the list that
 * RichTextBoxHelper attaches to elements. Both constructor parameters are optional, so an instance
 * can be created empty and filled in through Text.
 */
namespace SolleNix.Utils.Wpf
{
    #region Using

    using System;
    using System.Windows.Input;

    #endregion
    
    public class TextActionMap
    {
        private string text;

        private Action rawAction;

        private ICommand action;

        /// <summary>
        /// Both arguments default to null, so new TextActionMap() is a valid call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TextActionMap(string text = null, Action action = null)
        {
        }

        /// <summary>
        /// Text is the only property with a public setter; RawAction and Action can be set only
        /// from inside this class.
        /// </summary>
        public string Text
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Action RawAction
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return default(Action);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        /// <summary>
        /// Despite its name, this is typed ICommand, which keeps it distinct from RawAction, a
        /// System.Action delegate.
        /// </summary>
        public ICommand Action
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return default(ICommand);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        /// <summary>
        /// Overridden so an instance gets its own string form instead of the type name that
        /// object.ToString returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return default(string);
        }
    }
}
