/*
 * Serves localized strings and objects from per-language satellite assemblies kept together in one
 * langs folder beside the application, named by two-letter language code instead of placed in
 * culture subfolders. GetString and GetObject ignore their culture argument and ask for
 * Localization.ApplicationLanguage, which routes into InternalGetResourceSet. That method caches
 * one ResourceSet per two-letter code, loads the matching satellite DLL when the language changes,
 * reads the embedded .resources stream from it, and otherwise falls back to the standard
 * ResourceManager lookup. The loaded assembly and CurrentCulture are shared state that decide
 * whether the next request reloads.
 */
namespace Sollenix.Domain
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Resources;
	using System.Text;

	using Sollenix.Commons.Lang;
	using Localization = Sollenix.Commons.Culture.Localization;

	/// <summary>
	/// Все ресурсы находятся в 1 папке и не нуждаются в подпапках (под язык)
	/// </summary>
	public class SingleFolderResourceManager : ResourceManager
	{
		private const string RESOURCES_PREFIX = ".resources.";
		private const string RESOURCES_EXTENSION = ".dll";
		private const string RESOURCES_FOLDER = @"langs\";

		private const string TERMINATE_WORD = "Properties";
		private const string RES_FILE_EXTENSION = ".resources";

		/// <summary>
		/// Neutral language of the main assembly, read on first lookup and reused.
		/// </summary>
		private CultureInfo m_NeutralResourcesCulture;

		/// <summary>
		/// Last non-invariant culture served; a request for a different culture triggers loading
		/// that culture's satellite DLL.
		/// </summary>
		public CultureInfo CurrentCulture;

		/// <summary>
		/// One satellite assembly is held at a time; a failed load leaves the previous one in
		/// place.
		/// </summary>
		private Assembly m_ResourcesAssembly;

		public SingleFolderResourceManager(string somethink, Assembly secondSomething)
			: base(somethink, secondSomething)
		{}

		/// <summary>
		/// Empties the per-language cache so the next lookup rebuilds its set; the loaded assembly
		/// and CurrentCulture are kept.
		/// </summary>
		public void Clear()
		{
			this.ResourceSets.Clear();
		}

		/// <summary>
		/// Cuts BaseName just before the character preceding its last "Properties". Example: base
		/// directory C:\App\, BaseName "App.Properties.Resources" and German give
		/// C:\App\langs\App.resources.de.dll. BaseName must contain "Properties" after at least one
		/// character, or Remove receives a negative index and throws.
		/// </summary>
		private string GetResourceDllName(CultureInfo culture)
		{
			string resourceName = this.BaseName;
			var builder = new StringBuilder();
			builder.Append(AppDomain.CurrentDomain.BaseDirectory);
			builder.Append(RESOURCES_FOLDER);
			builder.Append(resourceName.Remove(resourceName.LastIndexOf(TERMINATE_WORD, StringComparison.Ordinal) - 1));
			builder.Append(RESOURCES_PREFIX);
			builder.Append(culture.TwoLetterISOLanguageName);
			builder.Append(RESOURCES_EXTENSION);
			return builder.ToString();
		}

		/// <summary>
		/// Any exception, such as a missing file, is logged as a warning and swallowed; the caller
		/// then finds no stream and falls back to the base lookup.
		/// </summary>
		private void LoadResources(CultureInfo culture)
		{
			try
			{
				// load an assembly in the current appdomain
				this.m_ResourcesAssembly = Assembly.LoadFile(this.GetResourceDllName(culture));
			}
			catch (Exception ex)
			{
				Logger.Warn("Error on resource file load: {0}", StringUtils.FormatException(ex));
			}
		}

		/// <summary>
		/// InternalGetResourceSet
		/// </summary>
		/// <param name="culture">CultureInfo</param>
		/// <param name="createIfNotExists">createIfNotExists</param>
		/// <param name="tryParents">tryParents</param>
		/// <returns>ResourceSet</returns>
		protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
		{
			// The cache is keyed by the two-letter code, so cultures sharing a language, like
			// de-DE and de-AT, share one set.
			var resourceSet = (ResourceSet)this.ResourceSets[culture.TwoLetterISOLanguageName];
			if (resourceSet == null)
			{
				Stream stream = null;
				if (this.m_NeutralResourcesCulture == null)
				{
					this.m_NeutralResourcesCulture = GetNeutralResourcesLanguage(this.MainAssembly);
				}
				// A request for the main assembly's neutral language is served as the invariant
				// culture.
				if (this.m_NeutralResourcesCulture.Equals(culture))
				{
					culture = CultureInfo.InvariantCulture;
				}
				// Invariant and English requests skip the satellite folder and go straight to the
				// standard lookup.
				if (culture.LCID != CultureInfo.InvariantCulture.LCID && culture.TwoLetterISOLanguageName != "en")
				{
					// Reloads when no assembly is loaded yet or the language differs from
					// CurrentCulture; repeated requests for one culture reuse the loaded DLL.
					if ((this.m_ResourcesAssembly == null) || (!object.Equals(CultureInfo.InvariantCulture, culture) && !object.Equals(this.CurrentCulture, culture)))
					{
						this.LoadResources(culture);
					}
					if (this.m_ResourcesAssembly != null)
					{
						string resourceFileName = this.GetResourceFileName(culture);

						// нам нужно вырезать региональную информацию, так как языковые файлы вне основного dll файла
						int underscoreIndex = resourceFileName.LastIndexOf('-');
						if (underscoreIndex != -1)
						{
							resourceFileName = resourceFileName.Remove(underscoreIndex, 3);
						}

						// GetManifestResourceStream returns null for a missing name, which leads
						// to the fallback below.
						stream = this.m_ResourcesAssembly.GetManifestResourceStream(resourceFileName);
					}
				}
				if (stream != null)
				{
					resourceSet = new ResourceSet(stream);
					AddResourceSet(this.ResourceSets, culture.TwoLetterISOLanguageName, ref resourceSet);
				}
				else
				{
					// With no satellite stream, the standard ResourceManager search builds the
					// set, which is then cached under the same two-letter key.
					resourceSet = base.InternalGetResourceSet(culture, createIfNotExists, tryParents);
					AddResourceSet(this.ResourceSets, culture.TwoLetterISOLanguageName, ref resourceSet);
				}
			}
			// CurrentCulture follows every non-invariant request, cache hits included, so the next
			// different language forces a reload.
			if (!object.Equals(CultureInfo.InvariantCulture, culture))
			{
				if (!object.Equals(this.CurrentCulture, culture))
				{
					this.CurrentCulture = culture;
				}
			}
			return resourceSet;
		}

		/// <summary>
		/// GetResourceFileName for single folder
		/// </summary>
		/// <param name="culture">CultureInfo</param>
		/// <returns>Return</returns>
		protected override string GetResourceFileName(CultureInfo culture)
		{
			var builder2 = new StringBuilder(255);
			builder2.Append(this.BaseNameField);
			// Only the invariant culture's two-letter name leaves the suffix off; German yields
			// App.Properties.Resources.de.resources for the base name above.
			if (culture.TwoLetterISOLanguageName != CultureInfo.InvariantCulture.TwoLetterISOLanguageName)
			{
				builder2.Append('.');
				builder2.Append(culture.TwoLetterISOLanguageName);
			}
			builder2.Append(RES_FILE_EXTENSION);
			return builder2.ToString();
		}

		/// <summary>
		/// Get resource by name
		/// </summary>
		/// <param name="name">resource name</param>
		/// <param name="culture">culture info</param>
		/// <returns>Resource</returns>
		public override string GetString(string name, CultureInfo culture)
		{
			// The culture argument is ignored; every lookup uses the application language.
			return base.GetString(name, Localization.ApplicationLanguage);
		}

		/// <summary>
		/// Get resource by name
		/// </summary>
		/// <param name="name">resource name</param>
		/// <returns>Resource</returns>
		public override string GetString(string name)
		{
			return base.GetString(name, Localization.ApplicationLanguage);
		}

		/// <summary>
		/// Get resource by name
		/// </summary>
		/// <param name="name">Resource name</param>
		/// <param name="culture">Culture info</param>
		/// <returns>Resource</returns>
		public override object GetObject(string name, CultureInfo culture)
		{
			// Objects follow the same rule as strings and use the application language.
			return base.GetObject(name, Localization.ApplicationLanguage);
		}

		/// <summary>
		/// Gets resource by name
		/// </summary>
		/// <param name="name">Resource name</param>
		/// <returns>Resource</returns>
		public override object GetObject(string name)
		{
			return base.GetObject(name, Localization.ApplicationLanguage);
		}

		/// <summary>
		/// Publishes rs into the shared cache under a lock; if another set is already stored for
		/// that key, the new one is disposed and rs is redirected to the stored one, so racing
		/// callers end up with the cached instance.
		/// </summary>
		private static void AddResourceSet(System.Collections.Hashtable localResourceSets, string culture, ref ResourceSet rs)
		{
			ResourceSet set;
			bool lockTaken = false;
			try
			{
				// Enter with lockTaken lets the finally block call Exit only when the lock was
				// actually acquired.
				System.Threading.Monitor.Enter(localResourceSets, ref lockTaken);
				set = (ResourceSet)localResourceSets[culture];
				if (set != null)
				{
					if (!object.Equals(set, rs))
					{
						rs.Dispose();
						rs = set;
					}
				}
				else
				{
					localResourceSets.Add(culture, rs);
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(localResourceSets);
				}
			}
		}

	}
}
