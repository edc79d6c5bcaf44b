// Stand-in for the maker's Nordeno library, which can't be had.
namespace Nordeno.Text
{
    /// <summary>
    ///   Provides string operations.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        ///   Cuts the string to at most the given number of characters.
        /// </summary>
        public static string TrimToLength(string value, int length)
        {
            return value.Length <= length ? value : value.Substring(0, length);
        }
    }
}
