/*
 * Holds one userscript's display and state data as plain mutable properties: a name and
 * description with lists of per-culture variants, homepage, icon, version, file path, an enabled
 * flag and a last update time. Each property only reads or writes its own private field, with no
 * validation or defaults, so values stay exactly as the last caller set them. Every accessor and
 * the constructor are marked NoInlining, so the JIT keeps each one as a separate call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Sollenix.Global.Model.Userscripts
{
    public class UserscriptBaseInfo
    {
        private string _name;
        /// <summary>
        /// Not created by the constructor, so LocalizedNames is null until a caller assigns a list;
        /// check for null before iterating.
        /// </summary>
        private List<UserscriptLocalizationItem> _localizedNames;
        private List<UserscriptLocalizationItem> _localizedDescriptions;
        private string _description;
        private string _homepage;
        private string _icon;
        private string _version;
        private string _path;
        /// <summary>
        /// Defaults to false, so a new instance counts as disabled until IsEnabled is set.
        /// </summary>
        private bool _isEnabled;
        /// <summary>
        /// Holds DateTime.MinValue until assigned, which callers can use to tell "never set" apart
        /// from a real time.
        /// </summary>
        private DateTime _lastUpdateTime;

        /// <summary>
        /// Assigns nothing: every string and list field starts null, the flag false and the time at
        /// DateTime.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptBaseInfo()
        {
        }

        /// <summary>
        /// Userscript name
        /// </summary>
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _name = value; }
        }

        /// <summary>
        /// Userscript localized names
        /// </summary>
        public List<UserscriptLocalizationItem> LocalizedNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _localizedNames; }
            // Stores the caller's list reference without copying, so later changes made through
            // that reference also show up here.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _localizedNames = value; }
        }

        /// <summary>
        /// Userscript localized descriptions
        /// </summary>
        public List<UserscriptLocalizationItem> LocalizedDescriptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _localizedDescriptions; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _localizedDescriptions = value; }
        }

        /// <summary>
        /// Userscript description
        /// </summary>
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _description; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _description = value; }
        }

        /// <summary>
        /// Userscript homepage URL
        /// </summary>
        public string Homepage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _homepage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _homepage = value; }
        }

        /// <summary>
        /// Userscript icon
        /// </summary>
        public string Icon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _icon; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _icon = value; }
        }

        /// <summary>
        /// Userscript version
        /// </summary>
        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _version; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _version = value; }
        }

        /// <summary>
        /// Path to userscript file
        /// </summary>
        public string Path
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _path; }
            // Accepts any string, including null or a relative path; nothing here checks that the
            // file exists.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _path = value; }
        }

        /// <summary>
        /// If userscript is enabled
        /// </summary>
        public bool IsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isEnabled = value; }
        }

        /// <summary>
        /// Last updated date time
        /// </summary>
        public DateTime LastUpdateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lastUpdateTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _lastUpdateTime = value; }
        }
    }
}
