/*
 * Looks up the shell's type name and its small and large icons for a file name, and holds them
 * until disposed. The constructor queries shell32 twice: once for the small icon together with the
 * type name, and once for the large icon. Dispose then destroys both native icon handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace NETCommon.Shell
{
    public class FileInformation : IDisposable
    {
        /// <summary>
        /// Mirrors the native structure; the fixed string lengths of 260 and 80 characters must
        /// match it for the fields to line up.
        /// </summary>
        internal struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public int dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        const uint SHGFI_TYPENAME = 0x000000400;
        const uint SHGFI_ICON = 0x000000100;
        const uint SHGFI_LARGEICON = 0x000000000;
        const uint SHGFI_SMALLICON = 0x000000001;
        const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
        const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        String typeName;
        Icon smallIcon;
        Icon largeIcon;

        /// <summary>
        /// Uses the ANSI entry point, matching the default ANSI marshaling of the struct's
        /// fixed-length strings.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern int SHGetFileInfoA(
            string path,
            uint attributes,
            ref SHFILEINFO shfi,
            uint fileInfoSize,
            uint flags);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern int DestroyIcon(IntPtr iconHandle);

        /// <summary>
        /// SHGFI_USEFILEATTRIBUTES with FILE_ATTRIBUTE_NORMAL makes the shell answer from the name
        /// and extension alone, so the file need not exist. The type name is read right after the
        /// first call because the same struct is reused and refilled by the second call.
        /// </summary>
        private void Init(String fileName)
        {
            SHFILEINFO shfi = new SHFILEINFO();

            SHGetFileInfoA(fileName,
                FILE_ATTRIBUTE_NORMAL,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                SHGFI_TYPENAME | SHGFI_SMALLICON | SHGFI_ICON | SHGFI_USEFILEATTRIBUTES);
            // Icon.FromHandle does not take ownership of the handle, which is why Dispose calls
            // DestroyIcon itself.
            smallIcon = Icon.FromHandle(shfi.hIcon);            
            typeName = shfi.szTypeName;
            

            SHGetFileInfoA(fileName,
                FILE_ATTRIBUTE_NORMAL,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                SHGFI_LARGEICON | SHGFI_ICON | SHGFI_USEFILEATTRIBUTES);
            largeIcon = Icon.FromHandle(shfi.hIcon);

        }

        public FileInformation(String fileName)
        {
            Init(fileName);
        }

        public Icon SmallIcon
        {
            get { return smallIcon; }
        }

        public Icon LargeIcon
        {
            get { return largeIcon; }
        }

        public String FileTypeName
        {
            get { return typeName; }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases each native handle with DestroyIcon before disposing its wrapper; an icon is
        /// skipped only if it was never created.
        /// </summary>
        public void Dispose()
        {
            if (largeIcon != null)
            {
                DestroyIcon(largeIcon.Handle);
                largeIcon.Dispose();
            }
            if (smallIcon != null)
            {
                DestroyIcon(smallIcon.Handle);
                smallIcon.Dispose();
            }
        }

        #endregion
    }
}
