namespace SolleNix.Utils.DependencyChecker
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Walks the reference tree of an assembly (the entry assembly when none is given) and reports
    /// an assembly that the tree asks for in two different versions. References that can't be
    /// loaded are skipped: only version conflicts are violations.
    /// </summary>
    public class DependencyChecker : IDisposable
    {
        private readonly Assembly root;

        private readonly Dictionary<string, HashSet<Version>> versionsByName =
            new Dictionary<string, HashSet<Version>>(StringComparer.OrdinalIgnoreCase);

        private readonly HashSet<string> visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public DependencyChecker(Assembly assembly)
        {
            root = assembly ?? Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Throws DependencyViolationException naming every assembly referenced in more than one version.
        /// </summary>
        public void SearchConflictsInDependencyTree()
        {
            Visit(root);
            List<string> conflicts = versionsByName
                .Where(pair => pair.Value.Count > 1)
                .Select(pair => pair.Key + " (" + string.Join(", ", pair.Value.OrderBy(v => v)) + ")")
                .ToList();
            if (conflicts.Count > 0)
            {
                throw new DependencyViolationException(root.GetName().Name, conflicts);
            }
        }

        private void Visit(Assembly assembly)
        {
            if (!visited.Add(assembly.FullName))
            {
                return;
            }

            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                if (!versionsByName.TryGetValue(reference.Name, out HashSet<Version> versions))
                {
                    versions = new HashSet<Version>();
                    versionsByName.Add(reference.Name, versions);
                }

                versions.Add(reference.Version);
                Assembly loaded;
                try
                {
                    loaded = Assembly.Load(reference);
                }
                catch (Exception)
                {
                    continue;
                }

                Visit(loaded);
            }
        }

        public void Dispose()
        {
            versionsByName.Clear();
            visited.Clear();
        }
    }

    /// <summary>
    /// An assembly's reference tree holds one assembly in several versions.
    /// </summary>
    public class DependencyViolationException : Exception
    {
        public DependencyViolationException(string assemblyName, IList<string> conflicts)
            : base(string.Format("Dependency tree of {0} has conflicting versions: {1}", assemblyName, string.Join("; ", conflicts)))
        {
            Conflicts = conflicts;
        }

        public IList<string> Conflicts { get; }
    }
}
