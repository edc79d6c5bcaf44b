// Stand-in for the maker's Nordeno library, which can't be had.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Nordeno.Windows;

namespace Nordeno.Runtime.InteropServices
{
    /// <summary>
    ///   Provides marshaling helpers.
    /// </summary>
    public static class MarshalEx
    {
        /// <summary>
        ///   Throws the error of the last platform call that set one.
        /// </summary>
        public static void ThrowExceptionForLastWin32Error()
        {
            throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }

    /// <summary>
    ///   Owns a library loaded by LoadLibrary and frees it when released.
    /// </summary>
    public sealed class SafeLibraryHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeLibraryHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.FreeLibrary(handle);
        }
    }
}

namespace Nordeno.Windows
{
    /// <summary>
    ///   Calls of kernel32.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool FreeLibrary(IntPtr module);
    }
}
