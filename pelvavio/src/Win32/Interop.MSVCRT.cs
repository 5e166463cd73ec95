using System;
using System.Runtime.InteropServices;
using System.Security;

namespace pelvavio.Win32
{
    /// <summary>
    /// Implementation of the Microsoft Visual C++ runtime library (x86)
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public sealed class MSVCRT
    {
        /// <summary>
        /// Copies a number of bytes from one block to another
        /// </summary>
        /// <param name="dst">Destination</param>
        /// <param name="src">Source</param>
        /// <param name="length">Number of Bytes</param>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void memcpy(void* dst, void* src, UIntPtr length);
    }
}
