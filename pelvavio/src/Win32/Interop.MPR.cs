/*
 * Declares WNetGetConnection from mpr.dll, which writes the remote name for a local device name
 * into a caller-sized StringBuilder.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
namespace pelvavio.Win32
{
    [SuppressUnmanagedCodeSecurity]
    public sealed class MPR
    {
        [DllImport("mpr.dll")]
        public static extern int WNetGetConnection(string lpLocalName, StringBuilder lpRemoteName, ref UInt32 lpnLength);
    }
}
