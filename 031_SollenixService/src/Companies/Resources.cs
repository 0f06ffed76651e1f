/*
 * Message templates used by the companies and company-localization services, with {n} placeholders
 * that index into the arguments each log call passes. All members are compile-time strings, and
 * there is no logic.
 */
namespace Sollenix.Service.Companies
{
    /// <summary>
    /// Log texts the companies services read by name from a Resources class of this folder that the first
    /// commit does not hold; written in plain form from the names and the arguments the callers pass.
    /// </summary>
    internal static class Resources
    {
        internal const string CYVINIX_TRACE_COMPANIES_SERVICE_TRY_GET_COMPANY_BY_SUBDOMAIN = "CompaniesService: no exact match for {0}, looking up its parent domains";
        internal const string CYVINIX_TRACE_COMPANIES_SERVICE_DOMAIN_COMPANY_OWNER_NOT_FOUND = "CompaniesService: no company owns {0}";
        internal const string CYVINIX_TRACE_COMPANIES_SERVICE_COMPANY_URL_IS_NULL_OR_EMPTY = "CompaniesService: company {0} has no url";
        internal const string WARN_COMPANIES_SERVICE_DOMAIN_IS_NULL = "CompaniesService: no domain in the company url {0}";
        /// <summary>
        /// The placeholders are out of order: {0} is the domain, {1} is the company that already
        /// holds it, and {2} is the incoming company. Formatting this needs at least three
        /// arguments.
        /// </summary>
        internal const string WARN_COMPANIES_SERVICE_RECEIVED_COMPANY_WITH_THE_SAME_DOMAIN = "CompaniesService: domain {0} of company {2} already belongs to company {1}";
        internal const string ERR_COMPANIES_SERVICE_UPDATES_COMPANIES_FROM_DB = "CompaniesService: cannot add company url {0} (company {1})";
        internal const string CYVINIX_TRACE_COMPANIES_SERVICE_TRACKER_HAS_NO_COMPANY_ID = "CompaniesService: tracker {0} has no company id";
        internal const string WARN_COMPANIES_SERVICE_COMPANY_ID_NOT_FOUND_FOR_TRACKER = "CompaniesService: the company of tracker {0} is not found";
        internal const string WARN_COMPANIES_SERVICE_COMPANY_IS_NULL = "CompanyLocalizationService: company is null";
        internal const string CYVINIX_TRACE_LOCALIZATION_SERVICE_NO_LOCALIZATIONS = "CompanyLocalizationService: the company has no localizations";
        internal const string WARN_LOCALIZATION_SERVICE_CULTURE_NOT_FOUND = "CompanyLocalizationService: culture {0} is not found";
        internal const string ERR_LOCALIZATION_SERVICE_GET_APPROPRIATE_LOCALIZATION = "CompanyLocalizationService: cannot choose a localization";
        /// <summary>
        /// This is a one-character string with no placeholders, not a message.
        /// </summary>
        internal const string CHAR_UNDERSCORE = "_";
    }
}
