/*
 * Wraps the certificate utilities in static methods that log each call and check their arguments.
 * Generate and the two ReadCaCertificate overloads get a CACertificate from ProxyUtils, and
 * StoreCertificate writes that certificate's PEM to a file. Install, Uninstall and IsInstalled use
 * GetProperties to merge the certificate with a CertificateConfiguration into
 * CertificateProperties, then pass them to CertificateUtils. Install and Uninstall go through
 * Invoke, which converts the certificate API's result enum into the proxy server API's AGPC_RESULT
 * by member name. No state is kept between calls.
 */
using System;
using System.ComponentModel;
using System.IO;
using Sollenix.Core;
using Sollenix.Core.AGApi;
using static Sollenix.Core.AGApi.AGWinProxyServerApi;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Certificate;
using Sollenix.Core.Utils;
using SolleNix.Utils;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using Sollenix.CoreApi.Certificate;

namespace Sollenix.CoreApi.Certificate
{
	/// <summary>
	/// Generates, reads, stores, installs, uninstalls and checks CA certificates
	/// </summary>
	public static class CertificateInstaller
	{
		/// <summary>
		/// Runs once, before the first member of this class is used, so the environment details are
		/// logged ahead of any certificate operation.
		/// </summary>
		static CertificateInstaller()
		{
			Logger.Info("Initializing CoreApi certificate instaler..");
			Logger.Info("Environment.Is64BitOperatingSystem: {0}, Environment.Is64BitProcess: {1}, IntPtr.Size: {2}",
				Environment.Is64BitOperatingSystem, Environment.Is64BitProcess, IntPtr.Size);

			// Reads the provider's Instance during static initialization, so that access happens
			// before any public method body runs.
			var coreToolsApi = CoreToolsLibsDllProvider.Instance;

			Logger.Info("CoreApi certificate instaler initialized");
		}

		/// <summary>
		/// Generates a new CA certificate with the specified name
		/// </summary>
		public static CACertificate Generate(string certificateName)
		{
			Logger.Info("CoreCertificateInstaller.Generate, certificateName = {0}", certificateName);

			var caCertificate = ProxyUtils.GenerateCACertificate(certificateName);

			Logger.Info("CoreCertificateInstaller.Generate, cert = {0}", caCertificate);
			return caCertificate;
		}

		/// <summary>
		/// Reads a CA certificate from its raw data
		/// </summary>
		public static CACertificate ReadCaCertificate(byte[] rootCert, string certificateName)
		{
			Logger.Info("CoreCertificateInstaller.ReadCaCertificate");

			var caCertificate = ProxyUtils.ReadCACertificate(rootCert, certificateName);

			Logger.Info("CoreCertificateInstaller.ReadCaCertificate, cert = {0}", caCertificate);
			return caCertificate;
		}

		/// <summary>
		/// Reads a CA certificate from its PEM representation
		/// </summary>
		public static CACertificate ReadCaCertificate(string pem, string certificateName)
		{
			Logger.Info("CoreCertificateInstaller.ReadCaCertificate");

			var caCertificate = ProxyUtils.ReadCACertificate(pem, certificateName);

			Logger.Info("CoreCertificateInstaller.ReadCaCertificate, cert = {0}", caCertificate);
			return caCertificate;
		}

		/// <summary>
		/// Stores the CA certificate at the specified file path
		/// </summary>
		public static void StoreCertificate(
			CACertificate caCertificate,
			string rootCertificatePath,
			bool shouldOverride)
		{
			Logger.Info("Trying to store certificate {0} at {1}", caCertificate, rootCertificatePath);

			const string argument = "caCertificate";

			if (caCertificate == null)
			{
				var message = "caCertificate";
				throw new ArgumentNullException(argument, message);
			}

			// Only Pem is written to disk, so a certificate without PEM text is rejected even if
			// it holds other data.
			if (string.IsNullOrEmpty(caCertificate.Pem))
			{
				var message =
					$"Can't store an empty certificate {caCertificate}.";
				throw new ArgumentException(message, argument);
			}

			if (string.IsNullOrEmpty(rootCertificatePath))
			{
				var message = 
					$"Can't store certificate {caCertificate} at the specified file path. The file path is null or empty.";
				throw new ArgumentNullException("rootCertificatePath", message);
			}

			// The delete runs before the existence check. With shouldOverride false, an existing
			// file leads to the IOException below and is left untouched.
			if (shouldOverride)
			{
				FileUtils.DeleteQuietly(rootCertificatePath);
			}

			if (File.Exists(rootCertificatePath))
			{
				var message = "can't store a certificate: " + rootCertificatePath + ", because it's already exists";
				throw new IOException(message);
			}
			// The boolean result is only logged; it does not decide whether the method succeeds.
			var result = CertificateUtils.StoreCertificate(caCertificate.Pem, rootCertificatePath);
			Logger.Info("Store certificate: {0} at {1}, result: {2}", caCertificate, rootCertificatePath, result ? "success" : "error");

			// Success is judged by whether the file exists. A false result with the file present
			// still returns normally, and a true result with no file throws FileNotFoundException.
			if (File.Exists(rootCertificatePath)) return;

			var message2 = "can't store a certificate: " + rootCertificatePath + " was not found, certificate was not stored";
			throw new FileNotFoundException(message2);
		}

		/// <summary>
		/// Installs the CA certificate into the configured system store
		/// </summary>
		public static AGPC_RESULT Install(CACertificate caCertificate, CertificateConfiguration certificateConfiguration)
		{
			Logger.Info("Installing CA certificate {0}", caCertificate);

			if (caCertificate == null)
			{
				throw new ArgumentNullException("caCertificate", "caCertificate value is null");
			}

			if (certificateConfiguration == null)
			{
				throw new ArgumentNullException("certificateConfiguration", "Certificate configuration is null!");
			}

			// Through the using static import, AGPC_RESULT here is the proxy server API's enum,
			// while the lambda returns the certificate API's AGPC_RESULT; Invoke converts between
			// them.
			var result = Invoke<AGPC_RESULT>(properties => CertificateUtils.Install(properties), caCertificate, certificateConfiguration);

			Logger.Info("Install CA certificate {0} result = {1}", caCertificate, result);
			return result;
		}

		/// <summary>
		/// Uninstalls the CA certificate from the configured system store
		/// </summary>
		public static AGPC_RESULT Uninstall(CACertificate caCertificate, CertificateConfiguration certificateConfiguration)
		{
			Logger.Info("Uninstalling CA certificate {0}", caCertificate);

			if (caCertificate == null)
			{
				throw new ArgumentNullException("caCertificate", "caCertificate value is null");
			}

			// Unlike Install, Uninstall rejects a certificate whose Subject or Name is null or
			// empty before it builds any properties.
			if (string.IsNullOrEmpty(caCertificate.Subject) ||
				string.IsNullOrEmpty(caCertificate.Name))
			{
				throw new ArgumentException("In CA certificate missing Subject and/or Name", "caCertificate");
			}

			if (certificateConfiguration == null)
			{
				throw new ArgumentNullException("certificateConfiguration", "Certificate configuration is null!");
			}

			var result = Invoke<AGPC_RESULT>(properties => CertificateUtils.Uninstall(properties), caCertificate, certificateConfiguration);

			Logger.Info("Uninstall CA certificate {0} result = {1}", caCertificate, result);
			return result;
		}

		/// <summary>
		/// Checks whether the CA certificate is installed in the configured system store
		/// </summary>
		public static AGCIC_RESULT IsInstalled(CACertificate caCertificate, CertificateConfiguration certificateConfiguration)
		{
			Logger.Trace("Check that CA certificate {0} is installed", caCertificate);

			if (caCertificate == null)
			{
				throw new ArgumentNullException("caCertificate", "caCertificate value is null");
			}
			if (certificateConfiguration == null)
			{
				throw new ArgumentNullException("certificateConfiguration", "Certificate configuration is null!");
			}

			// This call is not passed through Invoke: the certificate API's AGCIC_RESULT has the
			// same members and values, so a cast maps it.
			var result = (AGCIC_RESULT)CertificateUtils.IsInstalled(GetProperties(caCertificate, certificateConfiguration));
			Logger.Trace("CA certificate {0} is installed = {1}", caCertificate, result);
			return result;
		}

		/// <summary>
		/// Copies four values into a new CertificateProperties. Both arguments must be non-null,
		/// which every caller checks first. SystemStoreName is passed on unchanged, even when it is
		/// null.
		/// </summary>
		private static CertificateProperties GetProperties(CACertificate cert, CertificateConfiguration certConfig)
		{
			var certificateProperties = new CertificateProperties()
			{
				CertData = cert.RootCertificate,
				Name = cert.Name,
				Subject = cert.Subject,
				SystemStoreName = certConfig.SystemStoreName
			};

			return certificateProperties;
		}

		/// <summary>
		/// TResult must be a struct because Enum.TryParse requires one. The func result is turned
		/// into text and parsed into TResult, so members are matched by name, not by declaration
		/// order.
		/// </summary>
		private static TResult Invoke<TResult>(Func<CertificateProperties, Sollenix.Core.AGApi.AGWinCertificateApi.AGPC_RESULT> func, CACertificate cert, CertificateConfiguration conf)
			where TResult : struct
		{
			var properties = GetProperties(cert, conf);

			var invokeResult = func(properties);

			TResult result;

			// Enum.TryParse is case-sensitive here. It also accepts numeric text, so if ToString
			// yields a number, that number is parsed as the TResult value.
			if (Enum.TryParse(invokeResult.ToString(), out result))
			{
				return result;
			}

			// Reached when the member name returned by func has no member of the same name in
			// TResult.
			throw new InvalidEnumArgumentException($"Can't parse invoke result: {invokeResult}");
		}
	}
}
