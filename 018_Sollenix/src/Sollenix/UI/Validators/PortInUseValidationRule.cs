namespace Sollenix.UI.Validators
{
    #region

    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using Sollenix.Commons.Network;
    using InternetUtils = SolleNix.Utils.Network.InternetUtils;
    using Microsoft.Win32;
    using Controls = System.Windows.Controls;

    #endregion

    /// <summary>
    ///     The Port in use validation rule.
    /// </summary>
    public class PortInUseValidationRule : ValidationRule
    {
        #region Constants

        private string _errorMessage;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Message to show when validation fails.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Checks that the entered port is free.
        /// </summary>
        /// <param name="value"> The entered port. </param>
        /// <param name="cultureInfo"> The culture. </param>
        /// <returns> The <see cref="ValidationResult" /> . </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // int.TryParse always overwrites port and sets it to 0 when parsing fails, so empty or
            // non-numeric text is checked as port 0, not -1.
            int port = -1;
            int.TryParse((string)value, out port);

            var valid = InternetUtils.IsPortFree(port);

            // ErrorMessage is used as a composite format string with the parsed port as {0}. For
            // example, "Port {0} is busy" with 8080 gives "Port 8080 is busy".
            return new ValidationResult(valid, valid ? null : string.Format(this.ErrorMessage, port));
        }

        #endregion
    }
}
