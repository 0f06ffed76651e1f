/*
 * Pairs a display text with a parameterless delegate, describing one action a toast can offer.
 */
using System;

namespace Sollenix.UI.Toast
{
    public class ToastAction
    {
        public string Text { get; set; }
        
        public Action Action { get; set; }
    }
}
