/*
 * Runs UI-side operations against the service and turns their outcome into OperationResult values
 * instead of exceptions. The Action form of Run logs, invokes the delegate and returns the shared
 * Ok result. When the delegate throws, it sends the failure by kind to one of three handlers,
 * which log it and look up a preset result in a table keyed by exception type name or by license
 * key status. The typed Func overloads go through CallFuncInternal, which reuses the Action form,
 * substitutes a fallback value on any error, and packs the code and the value into the overload's
 * own result type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Sollenix.Commons.Exceptions;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.License;
using Sollenix.Ipc.Faults;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Exception = System.Exception;

namespace Sollenix.UI.SciterMapping
{
	[CreatesMappingFor(typeof(OperationResult))]
	public static class OperationHelper
	{
		#region OperationResults

		/// <summary>
		/// Returned for every successful run; being a static field, the same instance is handed to
		/// all callers.
		/// </summary>
		public static readonly OperationResult Ok = new OperationResult(ErrorCode.Ok);
		private static readonly OperationResult ERROR_GENERAL = new OperationResult(ErrorCode.Error, ERROR_DESCRIPTION_GENERAL);
		private static readonly OperationResult ERROR_LICENSE_KEY = new OperationResult(ErrorCode.LicenseKeyWrong, ERROR_DESCRIPTION_LICENSE_KEY_WRONG);
		/// <summary>
		/// The expired, blocked and device-limit results each carry their own code but reuse the
		/// wrong-key description, so only ErrorCode tells them apart.
		/// </summary>
		private static readonly OperationResult ERROR_LICENSE_KEY_EXPIRED = new OperationResult(ErrorCode.LicenseExpired, ERROR_DESCRIPTION_LICENSE_KEY_WRONG); 
		private static readonly OperationResult ERROR_LICENSE_KEY_BLOCKED = new OperationResult(ErrorCode.LicenseDeactivated, ERROR_DESCRIPTION_LICENSE_KEY_WRONG); 
		private static readonly OperationResult ERROR_LICENSE_KEY_MAX_DEVICES = new OperationResult(ErrorCode.LicenseDeviceLimitReached, ERROR_DESCRIPTION_LICENSE_KEY_WRONG);
		private static readonly OperationResult ERROR_INTERNET_UNAVAILABLE = new OperationResult(ErrorCode.NoInternet, ERROR_DESCRIPTION_INTERNET_UNAVAILABLE);
		private static readonly OperationResult ERROR_LICENSE_KEY_CANNOT_BIND = new OperationResult(ErrorCode.LicenseKeyCannotBind, ERROR_DESCRIPTION_LICENSE_KEY_CANNOT_BIND);
		private static readonly OperationResult ERROR_INVALID_RULE = new OperationResult(ErrorCode.UserRuleInvalid, ERROR_DESCRIPTION_USER_RULE_INVALID);
		private static readonly OperationResult ERROR_INVALID_RULE_OPERATION = new OperationResult(ErrorCode.UserRuleInvalid, ERROR_DESCRIPTION_USER_RULE_OPERATION_INVALID);
		private static readonly OperationResult ERROR_OBJECT_WITH_THIS_NAME_ALREADY_EXISTS = new OperationResult(ErrorCode.ObjectWithThisNameAlreadyExists, ERROR_DESCRIPTION_OBJECT_WITH_THIS_NAME_ALREADY_EXISTS);
		private static readonly OperationResult ERROR_UNSUPPORTED_FEATURE = new OperationResult(ErrorCode.UnsupportedFeature, ERROR_DESCRIPTION_UNSUPPORTED_FEATURE);
		private static readonly OperationResult ERROR_PARSE_EXCEPTION = new OperationResult(ErrorCode.ParseError, ERROR_DESCRIPTION_EXTENSION_PARSE_ERROR);
		/// <summary>
		/// Download failures reuse the NoInternet code, so only the description separates them from
		/// ERROR_INTERNET_UNAVAILABLE.
		/// </summary>
		private static readonly OperationResult ERROR_EXTENSION_DOWNLOAD = new OperationResult(ErrorCode.NoInternet, ERROR_DESCRIPTION_EXTENSION_DOWNLOAD_FAILED);

		#endregion

		#region Error descriptions

		/// <summary>
		/// Constants are fixed at compile time, so the static results above can use them even
		/// though they are declared further down.
		/// </summary>
		private const string ERROR_DESCRIPTION_LICENSE_KEY_WRONG = "Entered license key is wrong.";
		private const string ERROR_DESCRIPTION_LICENSE_KEY_CANNOT_BIND = "Failed to bind the license key to the current account, because this key is bound to another account or doesn't exist.";
		private const string ERROR_DESCRIPTION_GENERAL = "An error has occurred during the operation.";
		private const string ERROR_DESCRIPTION_USER_RULE_INVALID = "User rule is invalid.";
		private const string ERROR_DESCRIPTION_USER_RULE_OPERATION_INVALID = "Invalid operation on user rule.";
		private const string ERROR_DESCRIPTION_INTERNET_UNAVAILABLE = "Something went wrong";
		private const string ERROR_DESCRIPTION_OBJECT_WITH_THIS_NAME_ALREADY_EXISTS = "Object with this name already exists";
		private const string ERROR_DESCRIPTION_UNSUPPORTED_FEATURE = "Unsupported feature";
		private const string ERROR_DESCRIPTION_EXTENSION_PARSE_ERROR = "Failed to parse extension code";
		private const string ERROR_DESCRIPTION_EXTENSION_DOWNLOAD_FAILED = "Failed to download extension";

		#endregion

		#region Exceptions mapping

		/// <summary>
		/// Keys are full type names, compared exactly, so only an exception of exactly a listed
		/// type matches; a subclass of a listed type falls through to ERROR_GENERAL, and the
		/// Exception key matches only a plain System.Exception.
		/// </summary>
		private static readonly Dictionary<string, OperationResult> EXCEPTION_TYPE_TO_OPERATION_RESULT_MAP = new Dictionary<string, OperationResult>
		{
			{typeof(CannotBindLicenseKeyException).FullName, ERROR_LICENSE_KEY_CANNOT_BIND},
			{typeof(WrongLicenseKeyException).FullName, ERROR_LICENSE_KEY},
			{typeof(NoInternetException).FullName, ERROR_INTERNET_UNAVAILABLE},
			{typeof(Exception).FullName, ERROR_GENERAL},
			{typeof(InvalidRuleOperationException).FullName, ERROR_INVALID_RULE_OPERATION},
			{typeof(InvalidRuleException).FullName, ERROR_INVALID_RULE},
			{typeof(ObjectWithThisNameAlreadyExistsException).FullName, ERROR_OBJECT_WITH_THIS_NAME_ALREADY_EXISTS},
			{typeof(ExtensionParseException).FullName, ERROR_PARSE_EXCEPTION},
			{typeof(UserscriptDownloadException).FullName, ERROR_EXTENSION_DOWNLOAD},
			{typeof(InvalidOperationException).FullName, ERROR_UNSUPPORTED_FEATURE}
		};

		/// <summary>
		/// Statuses not listed here fall back to ERROR_LICENSE_KEY in GetErrorOperationResult.
		/// </summary>
		private static readonly Dictionary<ApplicationKeyStatus, OperationResult> KEY_STATUS_TO_OPERATION_RESULT_MAP = new Dictionary<ApplicationKeyStatus, OperationResult>
		{
			{ ApplicationKeyStatus.NotExists, ERROR_LICENSE_KEY },
			{ ApplicationKeyStatus.Expired, ERROR_LICENSE_KEY_EXPIRED },
			{ ApplicationKeyStatus.Blocked, ERROR_LICENSE_KEY_BLOCKED },
			{ ApplicationKeyStatus.MaxComputersExceed, ERROR_LICENSE_KEY_MAX_DEVICES },
		};

		#endregion

		#region Run

		/// <summary>
		/// The compiler fills in the calling member and source file, which are used only in log
		/// lines; exceptions thrown by the action are never rethrown, and each one becomes an error
		/// result.
		/// </summary>
		public static OperationResult Run(Action action, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			try
			{
				// For example, a caller file path ending in Panel.cs gives the module name Panel,
				// so the log prefix reads [Panel.MethodName].
				var callerModuleName = Path.GetFileNameWithoutExtension(callerFilePath);

				Logger.Info("[{0}.{1}] Invoke operation on client.", callerModuleName, callingMethodName);
				action();
				Logger.Info("[{0}.{1}] Invocation operation on client is completed successfully.", callerModuleName, callingMethodName);

				return Ok;
			}
			catch (FaultException<WrongLicenseKeyFault> wrongLicenseKeyFault)
			{
				// Clauses are tried top to bottom: license faults first, then other service faults
				// carrying an ExceptionDetail, then everything else; the catch-all has to stay
				// last, because C# rejects a specific clause placed after it.
				return OnWrongLicenseKeyFault(callingMethodName, wrongLicenseKeyFault);
			}
			catch (FaultException<ExceptionDetail> faultException)
			{
				return OnUnspecifiedFault(callingMethodName, faultException);
			}
			catch (Exception ex)
			{
				return OnException(callingMethodName, ex);
			}
		}

		/// <summary>
		/// The overload is chosen by the delegate's return type; each one defers to
		/// CallFuncInternal and differs only in how the code and the value are packed.
		/// </summary>
		[CreatesMappingFor(typeof(DomainsListOperationResult))]
		public static DomainsListOperationResult Run(Func<DomainsList> func, Func<DomainsList> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			return new DomainsListOperationResult(wrapper.OperationResult, wrapper.Result);
		}

		[CreatesMappingFor(typeof(CustomTrackingProtectionSettingsOperationResult))]
		public static CustomTrackingProtectionSettingsOperationResult Run(Func<CustomTrackingProtectionSettings> func, Func<CustomTrackingProtectionSettings> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			return new CustomTrackingProtectionSettingsOperationResult(wrapper.OperationResult, wrapper.Result);
		}

		public static FilterRulesOperationResult Run(Func<FilterRules> func, Func<FilterRules> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			return new FilterRulesOperationResult(wrapper.OperationResult, wrapper.Result);
		}

		public static ExtensionMetaOperationResult Run(Func<ExtensionMeta> func, Func<ExtensionMeta> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			return new ExtensionMetaOperationResult(wrapper.OperationResult, wrapper.Result);
		}

		public static UserRulesViewStateOperationResult Run(Func<UserRulesViewState> func, Func<UserRulesViewState> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			// Unlike its siblings, this result type's constructor takes the value first and the
			// operation result second.
			return new UserRulesViewStateOperationResult(wrapper.Result, wrapper.OperationResult);
		}

		public static UserAuthStateOperationalResult Run(Func<UserAuthState> func, Func<UserAuthState> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			return new UserAuthStateOperationalResult()
			{
				OperationResult = wrapper.OperationResult,
				UserAuthState = wrapper.Result,
			};
		}

		public static LicenseOperationalResult Run(Func<License> func, Func<License> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			return new LicenseOperationalResult()
			{
				OperationResult = wrapper.OperationResult,
				License = wrapper.Result,
			};
		}

		public static CommonDomainsResponseOperationResult Run(Func<CommonDomainsResponse> func, Func<CommonDomainsResponse> fallbackValueProvider, [CallerMemberName] string callingMethodName = null, [CallerFilePath] string callerFilePath = null)
		{
			var wrapper = CallFuncInternal(func, fallbackValueProvider, callingMethodName, callerFilePath);
			return new CommonDomainsResponseOperationResult
			{
				OperationResult = wrapper.OperationResult,
				Response = wrapper.Result
			};
		}

		/// <summary>
		/// The outer caller's name and path are passed on explicitly, because otherwise the
		/// compiler attributes would record CallFuncInternal itself in the logs. The lambda writes
		/// through the captured result variable, which keeps its default when func throws.
		/// </summary>
		private static OperationResultWrapper<TResult> CallFuncInternal<TResult>(Func<TResult> func, Func<TResult> fallbackValueProvider, string callingMethodName, string callerFilePath)
		{
			TResult result = default(TResult);
			var operationResult = Run(() => { result = func(); }, callingMethodName, callerFilePath);

			// A non-Ok code means func threw, because the Action form returns Ok only after the
			// action completes.
			if (operationResult.ErrorCode != ErrorCode.Ok)
			{
				Logger.Verbose("[{0}] Using fallback value because of error with ErrorCode={1}", callingMethodName, operationResult.ErrorCode);
				// The fallback runs outside Run's try block, so an exception from
				// fallbackValueProvider reaches the caller. Example: func throws
				// WrongLicenseKeyException, and the caller gets code LicenseKeyWrong paired with
				// whatever the fallback returns.
				result = fallbackValueProvider();
			}
			return new OperationResultWrapper<TResult>(operationResult, result);
		}

		#endregion

		#region Operation Result mapping

		/// <summary>
		/// Example: Expired yields ERROR_LICENSE_KEY_EXPIRED with code LicenseExpired, while a
		/// status missing from the table is logged and yields ERROR_LICENSE_KEY.
		/// </summary>
		private static OperationResult GetErrorOperationResult(ApplicationKeyStatus applicationKeyStatus)
		{
			if (!KEY_STATUS_TO_OPERATION_RESULT_MAP.TryGetValue(applicationKeyStatus, out var operationResult))
			{
				Logger.Verbose("No license exception to operation result constant corresponding to application key status '{0}'", applicationKeyStatus);
				return ERROR_LICENSE_KEY;
			}

			return operationResult;
		}

		private static OperationResult GetErrorOperationResult(string sourceExceptionType)
		{
			// A null name and an unlisted name both give ERROR_GENERAL, so every failure still
			// produces some result.
			if (sourceExceptionType == null || !EXCEPTION_TYPE_TO_OPERATION_RESULT_MAP.TryGetValue(sourceExceptionType, out var operationResult))
			{
				Logger.Verbose("No exception to operation result constant corresponding to exception type '{0}'", sourceExceptionType);
				return ERROR_GENERAL;
			}

			return operationResult;
		}

		#endregion

		#region OnException

		private static OperationResult OnException(string callingMethodName, Exception ex)
		{
			// Uses the runtime type's full name, so the lookup matches only the exact types that
			// are listed.
			var detailDescription = ex.GetType().FullName;

			Logger.Error("[{0}] Common unspecified error. _details_: {1}", callingMethodName, ex);
			return GetErrorOperationResult(detailDescription);
		}

		private static OperationResult OnUnspecifiedFault(string callingMethodName, FaultException<ExceptionDetail> faultException)
		{
			// Detail.Type holds the service-side exception's type name as a string, so a server
			// exception maps through the same table when that string equals a listed full name.
			var detailDescription = faultException.Detail.Type;

			Logger.Error("[{0}] Common unspecified fault. _fault_: {1}, _faultDetailType_: {2}", callingMethodName, faultException, detailDescription);
			return GetErrorOperationResult(detailDescription);
		}

		private static OperationResult OnWrongLicenseKeyFault(string callingMethodName, FaultException<WrongLicenseKeyFault> faultException)
		{
			// The result is chosen by the status in the fault detail, not by the exception type.
			var applicationKeyStatus = faultException.Detail.ApplicationKeyStatus;

			Logger.Error("[{0}] Wrong license key. _fault_: {1}, _detail::applicationKeyStatus_: {2}", callingMethodName, faultException, applicationKeyStatus);
			return GetErrorOperationResult(applicationKeyStatus);
		}

		#endregion
	}
}
