/*
 * Stores the process's command-line arguments for global lookup. Until Initialize runs, every flag
 * reads an empty list and reports false.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Sollenix.Domain
{
	public static class StartupFlags
	{
		public const string ARG_SHOW_WINDOW = "showWindow";

		public const string ARG_DEBUG = "/debug";

		public const string ARG_CONSOLE_MODE = "/console";

		private static List<string> _arguments;

		public static List<string> Arguments
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _arguments;
			}
		}

		public static bool DebugMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _arguments.Contains("/debug");
			}
		}

		public static bool ConsoleMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _arguments.Contains("/console");
			}
		}

		/// <summary>
		/// Console mode also counts as a request to show the window, even without the showWindow
		/// argument.
		/// </summary>
		public static bool ShowWindow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _arguments.Contains("showWindow") || ConsoleMode;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static StartupFlags()
		{
			_arguments = new List<string>();
		}

		/// <summary>
		/// Copies args into a new list. A null array keeps the previous list, and flag matching is
		/// exact and case-sensitive.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Initialize(string[] args)
		{
			if (args != null)
			{
				_arguments = new List<string>(args);
			}
		}
	}
}
