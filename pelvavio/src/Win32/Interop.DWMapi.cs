using System;
using System.Runtime.InteropServices;
using System.Security;

namespace pelvavio.Win32
{
    /// <summary>
    /// Interop declarations of DWM (Desktop Windows Manager)
    /// ->No documentation here - See MSDN
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public sealed class DWMapi
    {
        #region Enumerations

        /// <summary>
        /// Flags for DWM_BLURBEHIND.
        /// </summary>
        public enum DWM_BLURBEHIND_FLAG : int
        {
            /// <summary>
            /// Bit values that can be combined. Each set flag tells DWM which member of
            /// DWM_BLURBEHIND to read.
            /// </summary>
            DWM_BB_ENABLE = 0x00000001,
            DWM_BB_BLURREGION = 0x00000002,
            DWM_BB_TRANSITIONONMAXIMIZED = 0x00000004
        }

        /// <summary>
        /// Indicates whether the 3-D Flip/Flip 3D window animation should include or exclude a window.
        /// Used with the DWMWA_FLIP3D_POLICY attribute.
        /// </summary>
        public enum DWMFLIP3DWINDOWPOLICY : int
        {
            /// <summary>
            /// Unnumbered, so the members are 0, 1 and 2 in order. Do not reorder them.
            /// </summary>
            DWMFLIP3D_DEFAULT,
            DWMFLIP3D_EXCLUDEBELOW,   // Exclude the window from 3-D Flip/Flip 3D window animations, but allow the window to appear in Aero Peek.
            DWMFLIP3D_EXCLUDEABOVE      // Exclude the window from 3-D Flip/Flip 3D window animations and from Aero Peek.
        }

        /// <summary>
        /// Defines non-client area rendering policy.
        /// Used with the DWMWA_NCRENDERING_POLICY attribute.
        /// </summary>
        public enum DWMNCRENDERINGPOLICY : int
        {
            DWMNCRP_USEWINDOWSTYLE,  // Enable/disable non-client rendering based on window style.
            DWMNCRP_DISABLED,        // Disable non-client rendering.
            DWMNCRP_ENABLED,         // Enable non-client rendering.
            /// <summary>
            /// Count sentinel, not a policy to pass.
            /// </summary>
            DWMNCRP_LAST
        }

        /// <summary>
        /// Describes a variety of Desktop Windows Manager (DWM) window attributes that can be set.
        /// </summary>
        public enum DWMWINDOWATTRIBUTE : int
        {
            /// <summary>
            /// Starts at 1 and each following member counts up, so EXTENDED_FRAME_BOUNDS is 9 and
            /// DWMWA_LAST is 10. Inserting a member would shift every native value after it.
            /// </summary>
            DWMWA_NCRENDERING_ENABLED = 1,  // [get] Specifies whether non-client rendering is enabled.
            DWMWA_NCRENDERING_POLICY,   // [set] Sets the non-client rendering policy.
            DWMWA_TRANSITIONS_FORCEDISABLED,  // [set] Specifies whether to enable or force-disable Windows transitions.
            DWMWA_ALLOW_NCPAINT,  // [set] Enables content rendering in the non-client area of the window.
            DWMWA_CAPTION_BUTTON_BOUNDS,  // [get] Obtains the bounds of the caption button area in the window-relative space.
            DWMWA_NONCLIENT_RTL_LAYOUT,   // [set] Specifies whether non-client content should have its left-to-right layout flipped along the x-axis of that content.
            DWMWA_FORCE_ICONIC_REPRESENTATION,        // [set] Forces the window to display an iconic thumbnail or peek representation.
            DWMWA_FLIP3D_POLICY,    // [set] Sets how a window should behave with respect to Flip 3D.
            DWMWA_EXTENDED_FRAME_BOUNDS,  // [get] Retrieves the extended bounds.
            DWMWA_LAST
        }
        #endregion

        #region P/Invokes

        /// <summary>
        /// Returns an HRESULT where 0 means success. The bool is only valid then. dwmapi.dll exists
        /// only where DWM does, so a call elsewhere throws DllNotFoundException.
        /// </summary>
        [DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled([MarshalAs(UnmanagedType.Bool)] ref bool enabled);

        /// <summary>
        /// size is the byte count of pvAttribute, which is 4 for an int.
        /// </summary>
        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(
                    IntPtr hwnd,
                    [MarshalAs(UnmanagedType.U4)] DWMWINDOWATTRIBUTE dwAttribute,
                    ref int pvAttribute,
                    uint size);

        /// <summary>
        /// A reference type passed by value, so the native side receives a pointer to its fields.
        /// </summary>
        [DllImport("dwmapi.dll")]
        public static extern int DwmEnableBlurBehindWindow(IntPtr hWnd, DWM_BLURBEHIND pBlurBehind);


        [DllImport("dwmapi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(
            IntPtr hWnd,
            MARGINS pBlurBehind
        );

        #endregion

        #region Classes + Structs
        /// <summary>
        /// Field order must stay left, right, top, bottom to match the native MARGINS.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MARGINS
        {
            public int cxLeftWidth;
            public int cxRightWidth;
            public int cyTopHeight;
            public int cyBottomHeight;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class DWM_BLURBEHIND
        {
            public DWM_BLURBEHIND_FLAG dwFlags;
            /// <summary>
            /// A bool field marshals as a 4-byte BOOL.
            /// </summary>
            public bool fEnable;
            public IntPtr hRgnBlur;
            public bool fTransitionOnMaximized;
        }
        #endregion
    }
}
