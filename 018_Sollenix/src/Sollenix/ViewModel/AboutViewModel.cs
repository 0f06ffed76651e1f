/*
 * Supplies an about view with a localized title and the product version, both read on every get
 * rather than stored.
 */
using System;
using Sollenix.Commons.Web;

namespace Sollenix.ViewModel
{
    public class AboutViewModel: ViewModelBase
    {
        public override String DisplayName
        {
            get { return StringResources.About; }
        }

        /// <summary>
        /// Read-only, so the view can only display the version, never change it.
        /// </summary>
        public String Version
        {
            get { return Sollenix.Commons.App.ApplicationUtils.ProductVersion; }
        }

        public AboutViewModel()
        {
        }
    }
}
