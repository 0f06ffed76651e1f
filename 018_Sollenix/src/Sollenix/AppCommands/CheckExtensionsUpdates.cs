/*
 * Runs the userscript update check on a background worker through AsyncDelegateCommand and reports
 * the result as an info or error balloon. The check delegate returns the controller's result,
 * which the completion callback receives as an object.
 */
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace Sollenix.AppCommands
{
	public class CheckExtensionsUpdates : AsyncDelegateCommand
	{
		private static readonly object SyncRoot = new object();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CheckExtensionsUpdates()
			: base(CheckExtensionsUpdatesFunc, null, ExtensionsUpdatesCompleted, ExtensionsUpdatesError)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static object CheckExtensionsUpdatesFunc()
		{
			// The lock is static, so checks started from separate instances of this command run
			// one at a time.
			lock (SyncRoot)
			{
				return ServiceController.Instance.UserscriptController.CheckForUserscriptsUpdates();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ExtensionsUpdatesCompleted(object e)
		{
			// A null result, a non-list result or an empty list all show the "no updates found"
			// text.
			if (!(e is IList<UserscriptUI> list) || list.Count == 0)
			{
				App.ShowInfoBalloon(Resources.UserscriptsUpdatedSuccessCaption, Resources.UserscriptsUpdatesNotFoundText);
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			foreach (UserscriptUI item in list)
			{
				// Each entry starts on a new line, so two scripts give text like "\nA: 1.2\nB:
				// 0.9".
				stringBuilder.AppendLine();
				stringBuilder.AppendFormat("{0}: {1}", item.Name, item.Version);
			}
			App.ShowInfoBalloon(Resources.UserscriptsUpdatedSuccessCaption, stringBuilder.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ExtensionsUpdatesError(object e)
		{
			// The base command passes the worker's exception here, so the cast yields it.
			App.ShowErrorBalloon(Resources.UserscriptsUpdateErrorCaption, Resources.UserscriptsUpdateErrorText, e as System.Exception);
		}
	}
}
