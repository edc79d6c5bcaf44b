/*
 * Saves a small assembly with a unique name into a fresh temporary directory and registers that
 * directory through ResolveDependenciesOf, using a driver path inside it. It then loads the
 * assembly by name alone and checks that it came from that directory. Driver.dll is never created,
 * so the test expects only the directory of the path to count.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using DriverWrapperContracts;
using Xunit;

namespace DriverWrapperContracts.Tests
{
    public class AssemblyResolverTests
    {
        [Fact]
        public void DependencyBesideDriverLoadsByName()
        {
            string driverDirectory = Directory.CreateTempSubdirectory().FullName;
            // Format "N" gives 32 hex digits with no dashes, so no earlier load can answer the
            // lookup by name.
            string dependencyName = "DriverDependency" + Guid.NewGuid().ToString("N");
            var builder = new PersistedAssemblyBuilder(new AssemblyName(dependencyName), typeof(object).Assembly);
            builder.DefineDynamicModule(dependencyName).DefineType("Dependency", TypeAttributes.Public).CreateType();
            builder.Save(Path.Combine(driverDirectory, dependencyName + ".dll"));

            AssemblyResolver.ResolveDependenciesOf(Path.Combine(driverDirectory, "Driver.dll"));

            // Default probing does not search the temporary directory, so this load needs the
            // resolver registered above.
            Assembly dependency = Assembly.Load(new AssemblyName(dependencyName));
            Assert.Equal(driverDirectory, Path.GetDirectoryName(dependency.Location));
            Assert.NotNull(dependency.GetType("Dependency"));
        }
    }
}
