using System;
using System.Runtime.InteropServices;
using System.Security;

namespace pelvavio.Win32
{
    /// <summary>
    /// Interop declarations of Kernel32
    /// ->No documentation here - See MSDN
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public sealed class Kernel32
    {
        /// <summary>
        /// Sets the process error mode and returns the mode that was set before.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint SetErrorMode(uint uMode);
    }
}
