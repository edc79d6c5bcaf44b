/*
 * Registers assembly search locations at most once per application domain. The first call in a
 * domain creates a resolver and calls SearchInDirectory with the main assembly's folder and
 * SearchNearby with this assembly. It then records the domain's ID so that later calls in that
 * domain do nothing. The ID set is shared across threads, so it is used only under its lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Nordeno.Reflection;

namespace DriverWrapperContracts
{
    /// <summary>
    ///   Used for resolving assemblies referenced by driver's main assembly.
    /// </summary>
    public static class AssemblyResolver
    {
        private static readonly ISet<int> _appDomainIds = new HashSet<int>();

        public static void ResolveDependenciesOf(string mainAssemblyPath)
        {
            AppDomain appDomain = AppDomain.CurrentDomain;
            lock (_appDomainIds)
            {
                if (!_appDomainIds.Contains(appDomain.Id))
                {
                    var resolver = new Nordeno.Reflection.AssemblyResolver();
                    resolver.SearchInDirectory(Path.GetDirectoryName(mainAssemblyPath));
                    resolver.SearchNearby(typeof(AssemblyResolver).Assembly);
                    // The ID is recorded only after both search calls return, so if either one
                    // throws, a later call in the same domain tries again.
                    _appDomainIds.Add(appDomain.Id);
                }
            }
        }
    }
}
