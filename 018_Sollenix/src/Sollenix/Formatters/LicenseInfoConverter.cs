/*
 * Builds the license summary text for a WPF multi-binding from six bound values. Each value falls
 * back to a default when it is absent or has the wrong type. Text is appended to one StringBuilder
 * in a fixed order: the optional special status, then the status label with the registered/trial
 * word and expiry text. For premium only, the computer count and license type follow.
 */
using System;
using System.Linq;
using System.Text;

using Sollenix.UI.Properties;
using Sollenix.Commons.Culture;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Utils;
using Sollenix.Domain.State;
using Sollenix.UI;
using System.Windows.Data;

namespace Sollenix.Formatters
{
    public class LicenseInfoConverter: IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(
            object[] values, 
            Type targetType, 
            object parameter, 
            System.Globalization.CultureInfo culture)
        {
            // Each of the six slots is indexed directly, so the array must hold at least six
            // entries. A null or wrongly typed entry becomes false, DateTime.MinValue, 1 or
            // StandardLicense.
            var premium = values[0] is bool ? (bool)values[0] : false;
            var licenseStatus = values[1] is bool ? (bool)values[1] : false;
            var licenseExpiredDate = values[2] is DateTime ? (DateTime)values[2] : DateTime.MinValue;
            var computersCount = values[3] is int ? (int)values[3] : 1;
            var bonus = values[4] is int ? (int)values[4] : 1;
            var licenseType = values[5] is LicenseType ? (LicenseType) values[5] : LicenseType.StandardLicense;

            StringBuilder result = new StringBuilder();
            // The special status gets its own line, and only when it is non-empty and the license
            // is not premium.
            string specialLicenseStatus = WorkaroundUtilsUI.GetSpecialLicenseStatus();

            if (!string.IsNullOrEmpty(specialLicenseStatus) && !premium)
            {
                result.AppendLine(specialLicenseStatus);
            }

            result.Append(Resources.LicenseInfo_Status);

            string expiredDateText;

            // A true second value selects the expired text over the date. The date is formatted
            // with the resource pattern and the application language, not the converter's culture
            // argument.
            if (licenseStatus)
            {
                expiredDateText = Resources.LicenseInfo_Expired;
            }
            else
            {
                expiredDateText = String.Format(
                    Resources.LicenseInfo_ExpirationDate,
                    licenseExpiredDate.ToString(Resources.DataTimeFormat, Localization.ApplicationLanguage));
            }

            // An expiry 7300 or more days ahead swaps the expiry text, even the expired text, for
            // the end-of-time text and omits the registered/trial word. Example: an expiry 30 days
            // ahead gives 30 < 7300, so the word and then the date are appended. The MinValue
            // default also takes this branch.
            if ((licenseExpiredDate - DateTime.Now).TotalDays < 7300)
            {
                if (premium)
                {
                    result.Append(Resources.LicenseInfo_StatusRegistered);
                }
                else
                {
                    result.Append(Resources.LicenseInfo_StatusTrial);
                }
            }
            else
            {
                expiredDateText = Resources.LicenseInfo_EndOfTimeLicense;
            }
            result.Append(expiredDateText);

            if (premium)
            {
                result.AppendLine();

                // Placeholders are {0} for the count, {1} for the word form DeclOfNum picks from
                // the three resources for that count and culture, and {2} for the bonus.
                result.AppendFormat(
                    Resources.LicenseInfo_ComputersCount,
                    computersCount, StringUtils.DeclOfNum(computersCount, culture, new string[] { Resources.Format_Computer1, Resources.Format_Computer2, Resources.Format_Computer5 })
                    , bonus);

                result.AppendLine();
                result.Append(Resources.LicenseInfo_LicenseType);

                // Every type other than the three named cases, including the StandardLicense
                // default, prints the standard text.
                switch (licenseType)
                {
                    case LicenseType.BetaLicense:
                        result.Append(Resources.LicenseInfo_TypeBeta);
                        break;
                    case LicenseType.BonusLicense:
                        result.Append(Resources.LicenseInfo_TypeBonus);
                        break;
                    case LicenseType.Premium:
                        result.Append(Resources.LicenseInfo_TypePremium);
                        break;
                    default:
                        result.Append(Resources.LicenseInfo_TypeStandard);
                        break;
                }
            }

            return result.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] {};
        }

        #endregion
    }
}
