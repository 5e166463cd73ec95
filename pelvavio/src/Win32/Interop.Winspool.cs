using System;
using System.Runtime.InteropServices;
using System.Security;

namespace pelvavio.Win32
{
    /// <summary>
    /// Interop declarations of Winspool (Printing)
    /// ->No documentation here - See MSDN
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public sealed class Winspool
    {
        #region P/Invokes
        /// <summary>
        /// A handle returned here must be released with ClosePrinter.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern bool ClosePrinter(IntPtr handle);

        /// <summary>
        /// Two GetForm overloads share the entry point. This one writes into a FORM_INFO_1 passed
        /// by reference, and the other into a buffer of cbBuf bytes that the caller allocates.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetForm(IntPtr handle, string formName, uint level, ref FORM_INFO_1 fi1, uint bufferSize, out uint bytesNeeded);

        /// <summary>
        /// Usually called twice: first with cbBuf 0 to learn pcbNeeded, then again with a buffer of
        /// that size.
        /// </summary>
        [DllImport("winspool.drv", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPrinter(IntPtr hPrinter, uint Level, IntPtr pPrinter, uint cbBuf, out uint pcbNeeded);

        [DllImport("Winspool.Drv")]
        public static extern bool GetForm(IntPtr hPrinter, string pFormName, uint Level, IntPtr pForm, int cbBuf, out uint pcbNeeded);

        #endregion
    }
}
