namespace Sollenix.Burn.Views
{
    /// <summary>
    /// Interaction logic for LicenseAgreement.xaml
    /// </summary>
    public partial class LicenseAgreement
    {
        #region Ctor

        public LicenseAgreement()
        {
            InitializeComponent();
        }

        #endregion
    }
}
