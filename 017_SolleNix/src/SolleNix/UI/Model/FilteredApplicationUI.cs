using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Sollenix.Commons.Utils;
using Sollenix.Global;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// Filtered application UI model
    /// </summary>
    public class FilteredApplicationUI : INotifyPropertyChanged
    {
        private bool isEnabled;
        private List<string> executableNames;
        private bool filterHttps;
        private string name;
        private string description;
        private FilteredApplicationType applicationType;
        private string fileDescription;
        private string absolutePath;
        private List<ApplicationInstalledCondition> installedConditions;
        private string iconIdentifier;

        /// <summary>
        /// Name of application or service
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;

                name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Icon source identifier
        /// </summary>
        public string IconIdentifier
        {
            get { return iconIdentifier; }
            set
            {
                if (iconIdentifier == value)
                    return;

                iconIdentifier = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Type of process
        /// </summary>
        public FilteredApplicationType ApplicationType
        {
            get { return applicationType; }
            set
            {
                if (applicationType == value)
                    return;

                applicationType = value;
                // Setting the type also replaces Description with the matching localized text, so
                // a Description assigned earlier is overwritten on every real type change.
                Description = GetTypeDescription(applicationType);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Application short description
        /// </summary>
        public string FileDescription
        {
            get { return fileDescription; }
            set
            {
                if (fileDescription == value)
                    return;

                fileDescription = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Application executable files names
        /// </summary>
        public List<string> ExecutableNames
        {
            // Never returns null: the first read creates and keeps an empty list, so callers such
            // as IsRemovable can enumerate without a null check.
            get
            {
                if (executableNames == null)
                {
                    executableNames = new List<string>();
                }
                return executableNames;
            }
            set
            {
                // The comparison is by reference, so changing items inside the same list instance
                // raises no notification.
                if (executableNames == value)
                    return;

                executableNames = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Full absolute path
        /// </summary>
        public string AbsolutePath
        {
            get { return absolutePath; }
            set
            {
                if (absolutePath == value)
                    return;

                absolutePath = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Description of application or service
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                if (description == value)
                    return;

                description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Types other than Application and Service get an empty description rather than an error.
        /// </summary>
        private string GetTypeDescription(FilteredApplicationType type)
        {
            switch (type)
            {
                case FilteredApplicationType.Application:
                    return UiResources.EditApplication_AppTypeDescription;
                case FilteredApplicationType.Service:
                    return UiResources.EditApplication_ServiceTypeDescription;
            }

            return string.Empty;
        }

        /// <summary>
        /// Is application could be removed
        /// </summary>
        public bool IsRemovable
        {
            // An application whose executable name contains "sollenix" in any letter case cannot be
            // removed. With no executable names, All returns true, so the entry counts as
            // removable. A null name in the list would throw here.
            get { return ExecutableNames.All(exe => !exe.ToLower().Contains("sollenix")); }
        }

        /// <summary>
        /// Applications filter conditions
        /// </summary>
        public List<ApplicationInstalledCondition> InstalledConditions
        {
            get { return installedConditions; }
            set
            {
                // The comparison is by reference, so editing the current list in place raises no
                // notification.
                if (installedConditions == value)
                    return;

                installedConditions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Is application filtering enabled
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                if (isEnabled == value)
                    return;

                isEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// File HTTPS filtering feature status
        /// </summary>
        public bool FilterHttps
        {
            get
            {
                return filterHttps;
            }

            set
            {
                if (filterHttps == value)
                    return;

                filterHttps = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Property changed event handler
        /// http://stackoverflow.com/questions/2034855/what-is-the-difference-between-inotifypropertychanged-and-dependencyproperty
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// On property changed event invoker
        /// </summary>
        /// <param name="propertyName">Changed property name</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The handler is read twice without a local copy, so if the last subscriber detaches
            // between the check and the call, a NullReferenceException can occur.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String representation of UI model</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Equals override method
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if objects are equal</returns>
        public override bool Equals(object obj)
        {
            //Check for null and compare run-time types.
            if (obj == null || GetType() != obj.GetType()) return false;

            // The cast cannot fail because the run-time types were compared just above.
            var item = (FilteredApplicationUI)obj;
            return IsSameApplication(item);
        }

        /// <summary>
        /// Compares models by their absolute paths
        /// </summary>
        /// <param name="item">Model to compare</param>
        /// <returns>True if models point to the same application</returns>
        private bool IsSameApplication(FilteredApplicationUI item)
        {
            // The comparison is ordinal and case-sensitive, so the same path written in different
            // letter case counts as a different application. Two models with null paths are equal.
            return string.Equals(item.AbsolutePath, AbsolutePath);
        }

        /// <summary>
        /// Get models hash code
        /// </summary>
        /// <returns>Object hash code</returns>
        public override int GetHashCode()
        {
            // This must stay consistent with Equals: it hashes only AbsolutePath, and a null path
            // gives 0. Changing AbsolutePath while the model sits in a hash set or dictionary
            // loses track of it.
            return (AbsolutePath != null ? AbsolutePath.GetHashCode() : 0);
        }
    }
}
