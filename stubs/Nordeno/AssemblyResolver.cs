// Stand-in for the maker's Nordeno library, which can't be had.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Nordeno.Reflection
{
    /// <summary>
    ///   Loads assemblies that the runtime can't find from <c>&lt;name&gt;.dll</c> in the directories it was given.
    /// </summary>
    public sealed class AssemblyResolver
    {
        private readonly List<string> _directories = new List<string>();

        public AssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        public void SearchInDirectory(string directory)
        {
            _directories.Add(directory);
        }

        /// <summary>
        ///   Searches the directory of the file of the given assembly.
        /// </summary>
        public void SearchNearby(Assembly assembly)
        {
            SearchInDirectory(Path.GetDirectoryName(assembly.Location));
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string fileName = new AssemblyName(args.Name).Name + ".dll";
            foreach (string directory in _directories)
            {
                string path = Path.Combine(directory, fileName);
                if (File.Exists(path))
                {
                    return Assembly.LoadFrom(path);
                }
            }
            return null;
        }
    }
}
