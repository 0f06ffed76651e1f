/*
 * Rejects text equal to the RuleText of a filter subscription rule already in a bound collection.
 * The collection comes through ExistingCollection, whose WrappedData view is read on each
 * CurrentlyItems access. Items that are not FilterSubscriptionRuleUI are skipped. Non-string
 * values, a missing container and an empty view all pass.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Sollenix.Helpers;
using Sollenix.UI.Model;

namespace Sollenix.UI.Validators
{ 
	public class UniquenessValidationRule : ValidationRule 
    {
        public ListCollectionViewDependencyProperty ExistingCollection { get; set; }

        #region Properties

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Yields null when no container is set, and Validate treats that as nothing to compare
        /// against.
        /// </summary>
        private ListCollectionView CurrentlyItems
        {
            get
            {
                var container = ExistingCollection;
                return container == null ? null : container.WrappedData;
            }
        }
        #endregion 
	    
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
	    {
	        var text = value as string;
            if (text != null)
	        {
                if (CurrentlyItems != null && CurrentlyItems.Count > 0)
                {
                    foreach (var item in CurrentlyItems)
                    {
                        var filterRule = item as FilterSubscriptionRuleUI;
                        // Rules with RuleType 0 are ignored, and the text comparison is exact and
                        // case-sensitive.
                        if (filterRule != null && filterRule.RuleType != 0 && filterRule.RuleText == text)
                        {
                            return new ValidationResult(false, ErrorMessage);
                        }
                    }
                    return ValidationResult.ValidResult;
                }
	           return ValidationResult.ValidResult; 
	        }
            return ValidationResult.ValidResult;
	    }	    
    }
}
