/*
 * Backs a progress dialog with a header and a description text.
 */
using System.Runtime.CompilerServices;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class ProgressViewModel : ViewModelBase
    {
        private string header;
        private string description;

        /// <summary>
        /// Setting Header or Description raises no change notification of its own.
        /// </summary>
        public string Header
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return header; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { header = value; }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return description; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { description = value; }
        }

        /// <summary>
        /// A fixed key in the same form as the view names passed to App.ShowView.
        /// </summary>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Progress_VM"; }
        }
    }
}
