using System;

namespace pelvavio.Win32
{
    /// <summary>
    /// Extended window styles (WS_EX_*), as GetWindowLong(GWL_EXSTYLE) returns them.
    /// </summary>
    [Flags]
    public enum ExStyles : uint
    {
        WS_EX_DLGMODALFRAME = 0x00000001,
        WS_EX_NOPARENTNOTIFY = 0x00000004,
        WS_EX_TOPMOST = 0x00000008,
        WS_EX_ACCEPTFILES = 0x00000010,
        WS_EX_TRANSPARENT = 0x00000020,
        WS_EX_MDICHILD = 0x00000040,
        WS_EX_TOOLWINDOW = 0x00000080,
        WS_EX_WINDOWEDGE = 0x00000100,
        WS_EX_CLIENTEDGE = 0x00000200,
        WS_EX_CONTEXTHELP = 0x00000400,
        WS_EX_RIGHT = 0x00001000,
        WS_EX_RTLREADING = 0x00002000,
        WS_EX_LEFTSCROLLBAR = 0x00004000,
        WS_EX_CONTROLPARENT = 0x00010000,
        WS_EX_STATICEDGE = 0x00020000,
        WS_EX_APPWINDOW = 0x00040000,
        WS_EX_LAYERED = 0x00080000,
        WS_EX_NOINHERITLAYOUT = 0x00100000,
        WS_EX_LAYOUTRTL = 0x00400000,
        WS_EX_COMPOSITED = 0x02000000,
        WS_EX_NOACTIVATE = 0x08000000
    }

    /// <summary>
    /// Window and button styles used when creating child windows.
    /// </summary>
    [Flags]
    public enum WINDOWSTYLE : int
    {
        BS_AUTORADIOBUTTON = 0x00000009,
        WS_TABSTOP = 0x00010000,
        WS_VISIBLE = 0x10000000,
        WS_CHILD = 0x40000000
    }

    /// <summary>
    /// Window messages (WM_*).
    /// </summary>
    public enum WINDOWSMESSAGES : int
    {
        WM_SETFONT = 0x0030,
        WM_GETFONT = 0x0031,
        WM_NCLBUTTONDOWN = 0x00A1
    }

    /// <summary>
    /// Button messages (BM_*). BM_GETCHECK returns 1 for a checked button.
    /// </summary>
    public enum BUTTONMESSAGES : int
    {
        BM_GETCHECK = 0x00F0,
        BM_SETCHECK = 0x00F1
    }

    /// <summary>
    /// Edit control messages (EM_*), as ints for SendMessage.
    /// </summary>
    public sealed class EditMessages
    {
        public const int EM_GETSEL = 0x00B0;
        public const int EM_SETSEL = 0x00B1;
        public const int EM_LINEINDEX = 0x00BB;
        public const int EM_LINEFROMCHAR = 0x00C9;
    }

    /// <summary>
    /// Hit-test codes of WM_NCHITTEST and WM_NCLBUTTONDOWN.
    /// </summary>
    public enum HitTest : int
    {
        HTBOTTOMRIGHT = 17
    }
}
