/*
 * Settings holder for a two-button action area: button text, layout orientation, an error list,
 * and a command for each button.
 */
using System.Collections.Generic;
using System.Windows;
using Sollenix.UI.Command;
using Sollenix.UI.Controls;

namespace Sollenix.Helpers
{
    public class SecondActionButtonConfiguration
    {
        public List<string> ErrorList { set; get; }
        public bool IsHorizontalButtonOrientation { get; set; }

        public string ButtonText { get; set; }

        public DelegateCommand MainButtonCommand { get; set; }
        public DelegateCommand SecondButtonCommand { get; set; }
    }

    
}
