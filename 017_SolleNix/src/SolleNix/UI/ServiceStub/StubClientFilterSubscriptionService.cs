/*
 * Serves a fixed set of sample filter subscriptions from memory in place of the real filter
 * subscription service. The constructor seeds the installed collection from GetAllUIVersions,
 * which builds new sample objects on every call. GetAvailableFilterSubscriptions combines three
 * extra samples with a fresh set of those built by GetAllUIVersions. The install methods look up
 * ids in that combined list and append the matches to the installed collection. Removal, state
 * updates and update checks all work on that same installed collection, which
 * InstalledFilterSubscriptions exposes directly, so callers watching it see every change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Collections;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI.Annotations;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

namespace Sollenix.UI.ServiceStub
{
    /// <summary>
    /// Stub implementation of IClientFilterSubscriptionService
    /// that works with sample filter subscriptions instead of the service.
    /// </summary>
    /// <seealso cref="Sollenix.UI.Service.IClientFilterSubscriptionService" />
    public class StubClientFilterSubscriptionService : IClientFilterSubscriptionService, IReloadable, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StubClientFilterSubscriptionService"/> class.
        /// </summary>
        public StubClientFilterSubscriptionService()
        {
            // Seeding here means InstalledFilterSubscriptions is never null once the object
            // exists; the install, remove, update and check methods all dereference the field
            // without a null check.
            InitializeInstalledFilterSubscriptions();
        }

        /// <summary>
        /// Fills the installed filter subscriptions with the sample filters.
        /// </summary>
        private void InitializeInstalledFilterSubscriptions()
        {
            // The installed collection gets its own new instances, which differ from the objects
            // later returned by GetAvailableFilterSubscriptions or added by
            // InstallFilterSubscription. It starts with five items: ids 0, 4, 3, 2 and 1, of which
            // only id 2 is disabled.
            installedFilterSubscriptions = new RangeObservableCollection<FilterSubscriptionUI>(GetAllUIVersions());
        }

        /// <summary>
        /// Gets the available filter subscriptions.
        /// </summary>
        /// <returns>All available filters. Not a ref to an internal collection!!!</returns>
        public ObservableCollection<FilterSubscriptionUI> GetAvailableFilterSubscriptions()
        {
            // GetAllUIVersions returns new objects, so clearing IsEnabled here does not touch the
            // items already in the installed collection.
            var filters = GetAllUIVersions();
            foreach (var fi in filters) fi.IsEnabled = false;

            // These three samples with ids 13, 11 and 10 all sit in group 2 and start disabled.
            // They come first in the result, so it ends up with eight items.
            var filterSubscriptionUis = new List<FilterSubscriptionUI>
                                           {
                                               new FilterSubscriptionUI()
                                                   {
                                                       // Like the other dated samples, LastUpdateTime is
                                                       // set to one day before the current local time,
                                                       // since TimeSpan(1, 0, 0, 0) is one day, zero hours,
                                                       // minutes and seconds.
                                                       FilterId = 13,
                                                       Name = "Liste FR",
                                                       FilterSubscriptionGroup = new FilterSubscriptionGroupUI()
                                                                                     {
                                                                                         DisplayNumber = 2,
                                                                                         GroupId = 2,
                                                                                         GroupName = "Easylist filters",
                                                                                     },
                                                       Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                                       Version = "1.0.0.0",
                                                       LastUpdateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)),
                                                       IsEnabled = false
                                                   },
                                               new FilterSubscriptionUI()
                                                   {
                                                       FilterId = 11,
                                                       Name = "EasyList Italy",
                                                       FilterSubscriptionGroup = new FilterSubscriptionGroupUI
                                                                                     {
                                                                                         DisplayNumber = 2,
                                                                                         GroupId = 2,
                                                                                         GroupName = "Easylist filters",
                                                                                     },
                                                       Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                                       Version = "1.0.0.0",
                                                       LastUpdateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)),
                                                       IsEnabled = false
                                                   },
                                               new FilterSubscriptionUI()
                                                   {
                                                       FilterId = 10,
                                                       Name = "EasyList English",
                                                       FilterSubscriptionGroup = new FilterSubscriptionGroupUI()
                                                                                     {
                                                                                         DisplayNumber = 2,
                                                                                         GroupId = 2,
                                                                                         GroupName = "Easylist filters",
                                                                                     },
                                                       Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                                       Version = "1.0.0.0",
                                                       LastUpdateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)),
                                                       IsEnabled = false
                                                   },
                                           };
            // The five samples from GetAllUIVersions follow the three above, giving the order 13,
            // 11, 10, 0, 4, 3, 2, 1, with every item disabled.
            filterSubscriptionUis.AddRange(filters);

            // The result is a new collection on every call, so a caller may add, remove or edit
            // items without affecting later calls or the installed collection.
            return new ObservableCollection<FilterSubscriptionUI>(filterSubscriptionUis);
        }

        /// <summary>
        /// The repository containing list of filterContainer instances.
        /// </summary>
        private RangeObservableCollection<FilterSubscriptionUI> installedFilterSubscriptions;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the get last filter update time.
        /// </summary>
        /// <value>
        /// The get last filter update time.
        /// </value>
        public DateTime LastFilterUpdateTime { get; private set; }

        /// <summary>
        /// Reloads the meta data.
        /// </summary>
        /// <param name="force">if set to <c>true</c> [force].</param>
        public void ReloadMetaData(bool force)
        {
        }

        /// <summary>
        /// Gets the installed filter subscriptions.
        /// </summary>
        /// <value>
        /// The installed filter subscriptions.
        /// </value>
        public RangeObservableCollection<FilterSubscriptionUI> InstalledFilterSubscriptions
        {
            // This returns the field itself rather than a copy. Anyone holding it sees later
            // installs and removals, and any change a caller makes to it changes the service's
            // state.
            get { return this.installedFilterSubscriptions; }
        }

        /// <summary>
        /// Gets the all filter subscriptions.
        /// </summary>
        /// <returns>Returns all available filters from the local list of
        /// metadata. To receive actual list, call the ReloadMetaData() method.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public IEnumerable<FilterSubscriptionUI> GetAllFilterSubscriptions()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the subscription meta set from metadata file.
        /// </summary>
        /// <param name="installPath">The install path.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public FilterSubscriptionMetaSet GetSubscriptionMetaSet(string installPath)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Installs filter list subscription to local storage.
        /// </summary>
        /// <param name="filterId">Filter Id to install.</param>
        public void InstallFilterSubscription(int filterId)
        {
            // Wrapping the single id in a one-element list lets it share the batch path, including
            // that path's lookup and failure behaviour.
            this.InstallFilterSubscription(new List<int> { filterId });
        }

        /// <summary>
        /// Installs filter list subscription to local storage.
        /// </summary>
        /// <param name="filterIds">Filter Ids to install.</param>
        public void InstallFilterSubscription(IEnumerable<int> filterIds)
        {
            // Each id is looked up in a freshly built list of eight samples, and the new object
            // found is appended. LINQ's First throws InvalidOperationException for an id outside
            // 13, 11, 10, 0, 4, 3, 2 and 1, such as 5; ids earlier in the sequence have already
            // been added by then. There is no duplicate check, so installing id 4 again leaves two
            // items with FilterId 4. Each added item has IsEnabled false.
            foreach (var filterId in filterIds)
            {
                var filter = this.GetAvailableFilterSubscriptions().First(subscription => subscription.FilterId == filterId);
                installedFilterSubscriptions.Add(filter);
            }
        }

        /// <summary>
        /// Installs the custom filter.
        /// </summary>
        /// <param name="subscriptionMetaSet">The subscription meta set.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Installs the custom user filter.
        /// </summary>
        /// <param name="filterName">Name of the filter.</param>
        /// <param name="filterDescription">The filter description.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void InstallCustomUserFilter(string filterName, string filterDescription)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes the filter subscription.
        /// </summary>
        /// <param name="filterSubscription">The filter subscription.</param>
        public void RemoveFilterSubscription(FilterSubscriptionUI filterSubscription)
        {
            // Matching uses the collection's equality on the passed object, not FilterId. An
            // object from GetAvailableFilterSubscriptions is a different instance from anything
            // installed, so the match depends on how FilterSubscriptionUI defines equality. If
            // nothing matches, the collection is not changed.
            installedFilterSubscriptions.Remove(filterSubscription);
        }

        /// <summary>
        /// Updates the filter subscription state.
        /// </summary>
        /// <param name="filterSubscription">The filter subscription.</param>
        public void UpdateFilterSubscriptionState(FilterSubscriptionUI filterSubscription)
        {
            // The match here is by FilterId, unlike RemoveFilterSubscription. Only the first match
            // is used, so after a duplicate install only the earlier item with that id gets
            // updated.
            var filter = installedFilterSubscriptions.FirstOrDefault(subscription => subscription.FilterId == filterSubscription.FilterId);

            // An id that is not installed, for example 13 before it has been installed, is ignored
            // without an error or notification.
            if (filter == null)
            {
                return;
            }

            // Only IsEnabled is copied from the passed object; its name, version, dates and group
            // are ignored, and the installed instance keeps its own values.
            filter.IsEnabled = filterSubscription.IsEnabled;
        }

        /// <summary>
        /// Checks for filters updates.
        /// </summary>
        public List<UpdateResult<FilterSubscriptionUI>> CheckForUpdates()
        {
            // Each installed item gets its own DateTime.Now reading, so the stamped times can
            // differ slightly between items.
            foreach (var filter in installedFilterSubscriptions)
            {
                filter.LastUpdateCheckTime = DateTime.Now;
            }
            // The check produces one UpdateResult per installed item, in collection order, each
            // built with false as its second argument. With the five seeded samples and nothing
            // installed or removed, the list has five entries.
            return this.installedFilterSubscriptions.Select(o => new UpdateResult<FilterSubscriptionUI>(o, false)).ToList();
        }

        /// <summary>
        /// Gets a value indicating whether an update is in process.
        /// </summary>
        /// <value>
        /// <c>true</c> if an update is in process; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpdateInProcess { get; private set; }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means a handler unsubscribing between the null
            // check and the call cannot cause a NullReferenceException. CallerMemberName fills
            // propertyName with the calling member's name when the argument is omitted.
            var handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Gets the list of filter subscriptions for all UI versions.
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<FilterSubscriptionUI> GetAllUIVersions()
        {
            // New instances are built on every call, and the relative dates are computed at call
            // time. Two calls therefore give equal-looking but distinct objects, with slightly
            // different LastUpdateTime values.
            return new ObservableCollection<FilterSubscriptionUI>()
                       {
                           new FilterSubscriptionUI()
                               {
                                   FilterId = 0,
                                   Name = "User filter",
                                   FilterSubscriptionGroup = new FilterSubscriptionGroupUI() { DisplayNumber = 0, GroupId = 0, },
                                   Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                   Version = "0.0.0.0",
                                   LastUpdateTime = DateTime.MinValue,
                                   IsEnabled = true,
                               },
                           new FilterSubscriptionUI()
                               {
                                   FilterId = 4,
                                   Name = "Russian filter",
                                   FilterSubscriptionGroup = new FilterSubscriptionGroupUI() { DisplayNumber = 1, GroupId = 1, GroupName = "Sollenix filters" },
                                   Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                   Version = "1.0.0.0",
                                   LastUpdateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)),
                                   IsEnabled = true,
                               },
                           new FilterSubscriptionUI()
                               {
                                   FilterId = 3,
                                   Name = "English filter",
                                   FilterSubscriptionGroup = new FilterSubscriptionGroupUI()
                                                                 {
                                                                     DisplayNumber = 1,
                                                                     GroupId = 1,
                                                                     GroupName = "Sollenix filters",
                                                                 },
                                   Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                   Version = "1.0.0.0",
                                   LastUpdateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)),
                                   IsEnabled = true
                               },
                           new FilterSubscriptionUI()
                               {
                                   FilterId = 2,
                                   Name = "Spyware filter",
                                   FilterSubscriptionGroup = new FilterSubscriptionGroupUI
                                                                 {
                                                                     DisplayNumber = 1,
                                                                     GroupId = 1,
                                                                     GroupName = "Sollenix filters",
                                                                 },
                                   Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                   Version = "1.0.0.0",
                                   LastUpdateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)),
                                   IsEnabled = false,
                               },
                           new FilterSubscriptionUI()
                               {
                                   FilterId = 1,
                                   Name = "Widgets filter",
                                   FilterSubscriptionGroup = new FilterSubscriptionGroupUI()
                                                                 {
                                                                     DisplayNumber = 1,
                                                                     GroupId = 1,
                                                                     GroupName = "Sollenix filters",
                                                                 },
                                   Description = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Aliquam aliquam eros nec tellus sagittis, ac blandit quam.",
                                   Version = "1.0.0.0",
                                   LastUpdateTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)),
                                   IsEnabled = true
                               }
                       };
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        /// <exception cref="System.NotImplementedException"></exception>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Reload()
        {
            throw new NotImplementedException();
        }
    }
}
