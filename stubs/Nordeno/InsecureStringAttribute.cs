// Stand-in for the maker's Nordeno library, which can't be had.
using System;

namespace Nordeno.Security
{
    /// <summary>
    ///   Marks a property whose string value must not be treated as secure.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class InsecureStringAttribute : Attribute
    {
    }
}
