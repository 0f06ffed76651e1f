/*
 * Backs a dialog for editing a list of domain exclusions, with concrete subclasses supplying where
 * the list is loaded from and saved to. Reading Exclusions first builds an editable copy of the
 * stored non-deleted entries, wraps it in a ListCollectionView and subscribes to its changes.
 * Typing in SearchText queues a filter on the UI thread. Preferred merges the edited rows with the
 * stored list, saves only when something differs, and closes the dialog. OnDispose detaches the
 * change handler and finalizes the view.
 */
namespace Sollenix.ViewModel.Dialogs
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Windows.Data;
	using System.Windows.Threading;

	using SolleNix.Utils.Collections;

	using Sollenix.Helpers;

	using SolleNix.Utils.UI.Wpf;

	using Sollenix.UI.Model;
	using Sollenix.UI.Service;
	using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;

	/// <summary>
	/// Represents an exlusions view model
	/// </summary>
	public abstract class ExclusionViewModel : DialogViewModel
	{
		#region Fields

		private string searchText;

		private ListCollectionView exclusions;

		private readonly IEqualityComparer<HttpsExclusionUI> equalityComparer;

		private string dialogTitle;

		private NetworkSettingsUI networkSettingsUI;
		#endregion

		#region Abstract methods

		/// <summary>
		/// Saves exlusion collection
		/// </summary>
		/// <param name="newCollection"> new exlusions collection </param>
		protected abstract void SaveExclusions(ObservableCollection<HttpsExclusionUI> newCollection);

		/// <summary>
		/// Gets exlusions collection
		/// </summary>
		/// <returns> exlusion collection </returns>
		protected abstract ObservableCollection<HttpsExclusionUI> GetExclusions();

		#endregion

		/// <summary>
		/// Gets or sets a dialog title
		/// </summary>
		public string DialogTitle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.dialogTitle;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.dialogTitle = value;
			}
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ExclusionViewModel(
			ViewModelBase parentViewModel, 
			DialogChain dialogChain,
			IClientSettingsService settingsService)
			: base(parentViewModel, dialogChain)
		{
			// Two rows count as equal when both domain and deleted flag match; Preferred uses this
			// for removing duplicates and for deciding whether anything changed.
			this.equalityComparer = new LambdaComparer<HttpsExclusionUI>((x, y) => x.Domain == y.Domain && x.IsDeleted == y.IsDeleted);
			this.NetworkSettingsUI = settingsService.NetworkSettingsUI;
	}

		protected NetworkSettingsUI NetworkSettingsUI
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.networkSettingsUI;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.networkSettingsUI = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDispose()
		{
			base.OnDispose();

			if (this.exclusions != null)
			{
				var exclusionsSource = this.exclusions.SourceCollection as ObservableCollection<HttpsExclusionUI>;
				if (exclusionsSource != null)
				{
					exclusionsSource.CollectionChanged -= this.ItemSourceOnCollectionChanged;
				}
			}

			// Called whether or not Exclusions was ever read; if it was not, the field is still
			// null here.
			ListCollectionViewHelper.FinalizeCollectionView(this.exclusions);
		}

		/// <summary>
		/// Gets exlusions collection
		/// </summary>
		public ListCollectionView Exclusions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this.exclusions == null)
				{
					// prepare observable collection
					var items = new ObservableCollection<HttpsExclusionUI>();

					// Fresh objects are created, so grid edits never change the instances returned
					// by GetExclusions; stored rows already marked deleted are skipped.
					foreach (var exclusion in this.GetExclusions())
					{
						if (!exclusion.IsDeleted)
						{
							items.Add(new HttpsExclusionUI { Domain = exclusion.Domain, IsDeleted = false });
						}
					}

					// init dialog items
					this.exclusions = new ListCollectionView(items);
					// Subscribed only once, when the view is first built; OnDispose removes this
					// handler.
					items.CollectionChanged += this.ItemSourceOnCollectionChanged;
				}

				return this.exclusions;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		protected override void Preferred()
		{
			// The cast holds because Exclusions always wraps an ObservableCollection built by its
			// getter.
			var itemSource = (ObservableCollection<HttpsExclusionUI>)this.Exclusions.SourceCollection;

			// Rows with an empty or null domain are dropped, and repeated domain/flag pairs
			// collapse to the first occurrence.
			var collection = new ObservableCollection<HttpsExclusionUI>(
				itemSource.Where(x => !string.IsNullOrEmpty(x.Domain)).Distinct(this.equalityComparer).ToList());

			var currentExclusions = GetExclusions();
			foreach (HttpsExclusionUI row in currentExclusions)
			{
				// Stored domains missing from the grid are appended as deleted, e.g. stored a.com,
				// b.com and grid a.com, c.com give a.com, c.com, b.com (deleted).
				if (itemSource.FirstOrDefault(x => x.Domain == row.Domain) == null)
				{
					collection.Add(new HttpsExclusionUI { Domain = row.Domain, IsDeleted = true });
				}
			}

			// Saving is skipped when the merged list equals the stored one under the domain/flag
			// comparer.
			if (!CollectionUtils.CollectionsEquals(collection.ToList(), currentExclusions.ToList(), this.equalityComparer))
			{
				SaveExclusions(collection);
			}

			// The dialog closes whether or not anything was saved.
			this.Close();
		}

		#region Filtering

		/// <summary>
		/// Gets or sets search string
		/// </summary>
		public string SearchText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.searchText;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// An unchanged value returns early, so no notification or refilter is queued.
				if (this.searchText == value)
				{
					return;
				}

				this.searchText = value;
				this.OnPropertyChanged();
				this.RunDelayed();
			}
		}

		public bool IsSelectedFilterEmpty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]

			get
			{
				// True only when there is no search text, the view shows nothing or a single blank
				// row, and the stored list has no non-deleted entries.
				if (!string.IsNullOrEmpty(this.SearchText))
				{
					return false;
				}

				if (this.Exclusions.Count == 0)
				{
					return true;
				}

				var collection = (ObservableCollection<HttpsExclusionUI>)this.Exclusions.SourceCollection;
				if (collection.Count != 0)
				{
					// A single visible row with an empty domain does not count as content.
					if (this.Exclusions.Count != 1 || !string.IsNullOrEmpty(collection[0].Domain))
					{
						return false;
					}
				}

				return this.GetExclusions().Count(x => !x.IsDeleted) == 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ItemSourceOnCollectionChanged(object o, NotifyCollectionChangedEventArgs b)
		{
			// The helper is given a test matching an empty domain or a single space; the
			// notification follows because the row count may have changed.
			DataGridHelper.RemoveEmptyItemIfNeeded(o, b, new Func<HttpsExclusionUI, bool>(x => x.Domain == string.Empty || x.Domain == " "));
			OnPropertyChanged("IsSelectedFilterEmpty");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RunDelayed()
		{
			// Filtering is dispatched at Normal priority instead of running inline in the setter.
			WpfUtils.RunOnUiThread(() => ListCollectionViewHelper.SetFilterQuietly(Exclusions, FilterEvents), true, false, DispatcherPriority.Normal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool FilterEvents(object o)
		{
			var exclusionUI = o as HttpsExclusionUI;
			if (exclusionUI == null)
			{
				return false;
			}

			// Rows with an empty domain always pass, so blank rows stay visible while a filter is
			// active.
			if (string.IsNullOrEmpty(exclusionUI.Domain))
			{
				return true;
			}

			// The search text is trimmed and lower-cased, but the domain is compared as stored,
			// e.g. " Foo " becomes "foo", which matches "foo.com" but not "Foo.com".
			var filter = this.searchText.Trim().ToLower();

			return exclusionUI.Domain.Contains(filter);
		}

		#endregion // Filtering
	}

}
