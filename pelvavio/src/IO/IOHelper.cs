/*
 * Provides Windows shell interop and path string helpers: it sends files to the recycle bin,
 * splits and rebuilds paths, checks and repairs single file names, and tests whether a folder
 * accepts new files. DeleteFilesToWaste turns the names into a double-null-terminated list with
 * StringArrayToMultiString, copies it to unmanaged memory for SHFileOperation, frees that memory,
 * then asks the shell to refresh. Most path helpers split only on backslashes and dots, while
 * DirectoryName first tries Path.GetDirectoryName. ProgressTitle is static state that every delete
 * call reads.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace pelvavio.IO
{
    public static class IOHelper
    {
        /// <summary>
        /// Used by IsFileNameValid, which rejects names of this length or longer; a 257-character
        /// name still passes.
        /// </summary>
        public const int MAXPATH = 258;

        /// <summary>
        /// Sequential Unicode layout so the fields marshal in declared order for the wide-character
        /// shell call. pFrom and pTo are raw pointers, so the caller must allocate their buffers
        /// and free them after the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public IntPtr pFrom;
            public IntPtr pTo;
            public ushort fFlags;
            public int fAnyOperationsAborted;
            public IntPtr hNameMappings;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszProgressTitle;
        }

        /// <summary>
        /// Values go into SHFILEOPSTRUCT.wFunc as a uint.
        /// </summary>
        public enum FileOperations
        {
            FO_MOVE = 0x0001,
            FO_COPY = 0x0002,
            FO_DELETE = 0x0003,
            FO_RENAME = 0x0004
        }

        [Flags]
        public enum ShellFileOperationFlags
        {
            FOF_MULTIDESTFILES = 0x0001,
            FOF_CONFIRMMOUSE = 0x0002,
            FOF_SILENT = 0x0004,  // don't create progress/report
            FOF_RENAMEONCOLLISION = 0x0008,
            FOF_NOCONFIRMATION = 0x0010,  // Don't prompt the user.
            FOF_WANTMAPPINGHANDLE = 0x0020,  // Fill in SHFILEOPSTRUCT.hNameMappings
            FOF_ALLOWUNDO = 0x0040,
            FOF_FILESONLY = 0x0080,  // on *.*, do only files
            FOF_SIMPLEPROGRESS = 0x0100,  // means don't show names of files
            FOF_NOCONFIRMMKDIR = 0x0200, // don't confirm making any needed dirs
            FOF_NOERRORUI = 0x0400,  // don't put up error UI
            FOF_NOCOPYSECURITYATTRIBS = 0x0800,  // dont copy NT file Security Attributes
            FOF_NORECURSION = 0x1000,  // don't recurse into directories.
            FOF_NO_CONNECTED_ELEMENTS = 0x2000,  // don't operate on connected elements.
            FOF_WANTNUKEWARNING = 0x4000,  // during delete operation, warn if nuking instead of recycling (partially overrides FOF_NOCONFIRMATION)
            FOF_NORECURSEREPARSE = 0x8000 // treat reparse points as objects, not containers
        }

        /// <summary>
        /// Mixes single-bit events with combined masks; the uint base is needed because
        /// SHCNE_INTERRUPT sets the top bit, which is outside the range of int.
        /// </summary>
        [Flags]
        public enum ShellChangeNotificationEvents : uint
        {

            SHCNE_RENAMEITEM = 0x00000001,
            SHCNE_CREATE = 0x00000002,
            SHCNE_DELETE = 0x00000004,
            SHCNE_MKDIR = 0x00000008,
            SHCNE_RMDIR = 0x00000010,
            SHCNE_MEDIAINSERTED = 0x00000020,
            SHCNE_MEDIAREMOVED = 0x00000040,
            SHCNE_DRIVEREMOVED = 0x00000080,
            SHCNE_DRIVEADD = 0x00000100,
            SHCNE_NETSHARE = 0x00000200,
            SHCNE_NETUNSHARE = 0x00000400,
            SHCNE_ATTRIBUTES = 0x00000800,
            SHCNE_UPDATEDIR = 0x00001000,
            SHCNE_UPDATEITEM = 0x00002000,
            SHCNE_SERVERDISCONNECT = 0x00004000,
            SHCNE_UPDATEIMAGE = 0x00008000,
            SHCNE_DRIVEADDGUI = 0x00010000,
            SHCNE_RENAMEFOLDER = 0x00020000,
            SHCNE_FREESPACE = 0x00040000,
            SHCNE_EXTENDED_EVENT = 0x04000000,
            SHCNE_ASSOCCHANGED = 0x08000000,
            SHCNE_DISKEVENTS = 0x0002381F,
            SHCNE_GLOBALEVENTS = 0x0C0581E0,
            SHCNE_ALLEVENTS = 0x7FFFFFFF,
            SHCNE_INTERRUPT = 0x80000000
        }

        /// <summary>
        /// The low byte (SHCNF_TYPE) selects how dwItem1 and dwItem2 are read, so those values are
        /// exclusive types rather than combinable bits; only the flush values sit above that byte.
        /// </summary>
        public enum ShellChangeNotificationFlags
        {
            SHCNF_IDLIST = 0x0000,
            SHCNF_PATHA = 0x0001,
            SHCNF_PRINTERA = 0x0002,
            SHCNF_DWORD = 0x0003,
            SHCNF_PATHW = 0x0005,
            SHCNF_PRINTERW = 0x0006,
            SHCNF_TYPE = 0x00FF,
            SHCNF_FLUSH = 0x1000,
            SHCNF_FLUSHNOWAIT = 0x2000
        }

        /// <summary>
        /// Returns zero on success; a nonzero result or a set fAnyOperationsAborted means not all
        /// work was done.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        [DllImport("shell32.dll")]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);
        /// <summary>
        /// Shared by all calls to DeleteFilesToWaste, so set it before a call; it is copied into
        /// lpszProgressTitle each time.
        /// </summary>
        public static string ProgressTitle = "";

        /// <summary>
        /// Builds the shell's list form, where each entry ends in a null and one more null ends the
        /// list: {"a","b"} gives "a\0b\0\0". A null array gives an empty string.
        /// </summary>
        private static string StringArrayToMultiString(string[] stringArray)
        {
            if (stringArray == null)
                return "";
            StringBuilder multiString = new StringBuilder();
            for (int i = 0; i < stringArray.Length; i++)
            {
                multiString.AppendFormat("{0}\0", stringArray[i]);
            }
            multiString.Append('\0');
            return multiString.ToString();
        }

        /// <summary>
        /// Returns false only for an empty array; after the shell call it returns true whatever the
        /// shell reported, and only writes a console line on failure or abort.
        /// </summary>
        public static bool DeleteFilesToWaste(string[] filenames, IntPtr hwnd)
        {
            if (filenames.Length == 0)
                return false;

            SHFILEOPSTRUCT lpFileOp = new SHFILEOPSTRUCT();
            lpFileOp.hwnd = hwnd;
            lpFileOp.wFunc = (uint)FileOperations.FO_DELETE;
            string sMultiFrom = StringArrayToMultiString(filenames);
            if (sMultiFrom.Length == 0)
                return false;
            // StringToHGlobalUni adds its own terminating null, so the list reaches the shell with
            // its final double null intact.
            lpFileOp.pFrom = Marshal.StringToHGlobalUni(sMultiFrom);
            lpFileOp.pTo = Marshal.StringToHGlobalUni("\0\0");
            // FOF_ALLOWUNDO makes the delete go to the recycle bin rather than removing files
            // outright; FOF_SILENT suppresses the progress dialog.
            lpFileOp.fFlags = (ushort)(ShellFileOperationFlags.FOF_ALLOWUNDO | ShellFileOperationFlags.FOF_SILENT);
            lpFileOp.lpszProgressTitle = ProgressTitle;
            lpFileOp.fAnyOperationsAborted = 0;
            lpFileOp.hNameMappings = IntPtr.Zero;
            int iRetVal = SHFileOperation(ref lpFileOp);
            // The buffers are freed right after the synchronous call returns, and before any
            // result check, so no path leaks them.
            Marshal.FreeHGlobal(lpFileOp.pFrom);
            Marshal.FreeHGlobal(lpFileOp.pTo);
            // SHCNE_ALLEVENTS with no items asks the shell to refresh its views in general, since
            // no single changed path is named.
            SHChangeNotify((uint)ShellChangeNotificationEvents.SHCNE_ALLEVENTS, (uint)ShellChangeNotificationFlags.SHCNF_DWORD, IntPtr.Zero, IntPtr.Zero);
            if (iRetVal != 0)
            {
                System.Console.WriteLine("Fehler");
            }
            if (lpFileOp.fAnyOperationsAborted != 0)
            {
                System.Console.WriteLine("Fehler");
            }
            return true;
        }

        /// <summary>
        /// Splits on the last backslash only: "C:\dir\a.txt" gives "a.txt", and "C:\dir\" gives an
        /// empty name.
        /// </summary>
        public static string FileName(string path)
        {
            if (path.LastIndexOf(@"\") != -1)
                return path.Substring(path.LastIndexOf(@"\") + 1);
            else
                return path;
        }

        /// <summary>
        /// "C:\dir\a.tar.gz" gives "a.tar", because only the last dot is cut.
        /// </summary>
        public static string FileNameWithoutExt(string path)
        {
            string pathtrunc = path;
            // Only a dot after the last backslash starts an extension. Example: "C:\a.b\c" gives
            // "c".
            if (pathtrunc.LastIndexOf(".") > pathtrunc.LastIndexOf(@"\"))
                pathtrunc = pathtrunc.Substring(0, pathtrunc.LastIndexOf("."));
            // The extension is removed before the folder part, so both cuts use positions in the
            // shortened string.
            if (pathtrunc.LastIndexOf(@"\") > -1)
                return pathtrunc.Substring(pathtrunc.LastIndexOf(@"\") + 1);
            else
                return pathtrunc;
        }

        public static string DirectoryName(string path)
        {
            // Path.GetDirectoryName returns null for a root such as "C:\", and the path itself is
            // returned then.
            try { return Path.GetDirectoryName(path) ?? path; }
            catch (PathTooLongException)
            {
                // Fallback when the framework rejects the path: cut at the last backslash, so
                // "C:\d\f" gives "C:\d".
                if (path.LastIndexOf(@"\") != -1)
                    return path.Substring(0, path.LastIndexOf(@"\"));
                else
                    return path;
            }
            catch (ArgumentException)
            {
                if (path.LastIndexOf(@"\") != -1)
                    return path.Substring(0, path.LastIndexOf(@"\"));
                else
                    return path;
            }
        }

        /// <summary>
        /// Adds a backslash only when neither side has one at the join: "C:\d" and "f" give
        /// "C:\d\f".
        /// </summary>
        public static string JoinPath(string directory, string filename)
        {
            if ((!directory.EndsWith(@"\")) && (!filename.StartsWith(@"\")))
                return directory + @"\" + filename;
            else
                return directory + filename;
        }

        public static string ReplaceExtension(string path, string extension)
        {
            // Leading stars are dropped so a filter such as "*.bak" can be passed as the
            // extension. The extension must carry its own dot: "C:\d\a.txt" with "*.bak" gives
            // "C:\d\a.bak".
            if (extension.StartsWith("*"))
                extension = extension.TrimStart(new char[] { '*' });
            // Only a dot in the file name counts, so a dot in a folder name cuts nothing.
            if (FileName(path).IndexOf(".") >= 0)
            {
                return path.Substring(0, path.LastIndexOf(".")) + extension;
            }
            else
            {
                // With no dot in the file name the extension is appended: "C:\d\a" gives
                // "C:\d\a.bak".
                return string.Format("{0}{1}", path, extension);
            }
        }

        public static string GetExtension(string path)
        {
            // The result keeps the dot ("a.txt" gives ".txt"). A dot before the last backslash, or
            // no dot at all, gives an empty result.
            if (path.LastIndexOf(".") <= path.LastIndexOf(@"\"))
                return "";
            else
                return path.Substring(path.LastIndexOf("."));
        }

        /// <summary>
        /// Reserved device names, compared case-insensitively against the part of a name before its
        /// first dot.
        /// </summary>
        public static string[] INVALID_FILENAMES = new string[] {
                                                                    "CON",
                                                                    "AUX",
                                                                    "COM1",
                                                                    "COM2",
                                                                    "COM3",
                                                                    "COM4",
                                                                    "LPT1",
                                                                    "LPT2",
                                                                    "LPT3",
                                                                    "PRN",
                                                                    "NUL" };

        public static bool IsFileNameValid(string filename)
        {
            string reducedFilename = filename;
            // Cuts at the first dot, so "con.txt" and "CON.tar.gz" both reduce to a reserved name
            // and are rejected.
            if (filename.Contains("."))
                reducedFilename = filename.Substring(0, filename.IndexOf(@"."));
            if (reducedFilename.Contains(@"\"))
                reducedFilename = reducedFilename.Substring(reducedFilename.LastIndexOf(@"\"));
            foreach (string invalidFilename in INVALID_FILENAMES)
            {
                if (string.Compare(invalidFilename, reducedFilename, true) == 0)
                    return false;
            }
            // Any separator, wildcard, quote, colon or angle bracket fails the name, so this
            // checks a bare file name and never a full path.
            if ((filename.IndexOf(@"/") > -1) ||
                (filename.IndexOf(@"\") > -1) ||
                (filename.IndexOf(@"<") > -1) ||
                (filename.IndexOf(@">") > -1) ||
                (filename.IndexOf(@":") > -1) ||
                (filename.IndexOf("|") > -1) ||
                (filename.IndexOf("?") > -1) ||
                (filename.IndexOf("\"") > -1) ||
                (filename.IndexOf("*") > -1))
                return false;
            if (filename.Length >= IOHelper.MAXPATH)
                return false;
            return true;
        }

        /// <summary>
        /// Each forbidden character becomes "_", except "*", which becomes a space. The result is
        /// not checked against INVALID_FILENAMES or MAXPATH, so IsFileNameValid can still reject
        /// it.
        /// </summary>
        public static string MakeFileNameValid(string filename)
        {
            string validFilename = filename;
            if (validFilename.IndexOf(@"/") > -1)
                validFilename = validFilename.Replace(@"/", "_");
            if (validFilename.IndexOf(@"\") > -1)
                validFilename = validFilename.Replace(@"\", "_");
            if (validFilename.IndexOf(@"<") > -1)
                validFilename = validFilename.Replace(@"<", "_");
            if (validFilename.IndexOf(@">") > -1)
                validFilename = validFilename.Replace(@">", "_");
            if (validFilename.IndexOf(@":") > -1)
                validFilename = validFilename.Replace(@":", "_");
            if (validFilename.IndexOf(@"|") > -1)
                validFilename = validFilename.Replace(@"|", "_");
            if (validFilename.IndexOf(@"?") > -1)
                validFilename = validFilename.Replace(@"?", "_");
            if (validFilename.IndexOf("\"") > -1)
                validFilename = validFilename.Replace("\"", "_");
            if (validFilename.IndexOf(@"*") > -1)
                validFilename = validFilename.Replace(@"*", " ");
            // Tidies spacing after the replacements: "a: b" becomes "a_ b", then "a b". One pass
            // of the double-space replace turns three spaces into two.
            if (validFilename.IndexOf(@"_ ") > -1)
                validFilename = validFilename.Replace(@"_ ", " ");
            if (validFilename.IndexOf(@"  ") > -1)
                validFilename = validFilename.Replace(@"  ", " ");
            // Trailing dots are trimmed last, so "name.:" becomes "name._" and keeps its final
            // character.
            validFilename = validFilename.TrimEnd(new char[] { '.' });
            return validFilename;
        }

        /// <summary>
        /// The argument is taken as a file path, and its containing folder is the one tested; a
        /// bare file name tests the current folder.
        /// </summary>
        public static bool IsReadOnlyDirectory(string path)
        {
            return IsReadOnlyDirectory(new DirectoryInfo(Path.Combine(IOHelper.DirectoryName(path), ".")));
        }
        public static bool IsReadOnlyDirectory(DirectoryInfo di)
        {
            // A fresh Guid gives a temporary name that cannot clash with an existing file in the
            // folder.
            Guid testFileName = System.Guid.NewGuid();
            string fullTestName = string.Format("{0}\\{1}.tmp", di.FullName, testFileName);
            try
            {
                FileInfo fi = new FileInfo(fullTestName);
                try
                {
                    // Close releases the handle so the Delete that follows can succeed.
                    fi.Create().Close();
                    fi.Delete();
                }
                catch
                {
                    // Any failure while creating or deleting the file counts as read-only,
                    // including missing folders and access errors.
                    return true;
                }
            }
            catch (PathTooLongException)
            {
                // Reached when the FileInfo constructor throws, before any file is touched; the
                // result is then false.
                HandleTooLongFileNameException();
                return false;
            }
            return false;
        }

        public static void HandleTooLongFileNameException()
        { }
    }
}
