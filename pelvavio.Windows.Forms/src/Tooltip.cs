/*
 * Shows one native tooltip window at a time for an ITooltip owner, kept in a single static
 * NativeWindow shared by all callers. setTooltip destroys any existing window and creates a
 * topmost tooltip control parented to the owner's handle. It then registers a tool covering the
 * owner's client area and sets its colours and a delay. hideToolTip destroys the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace pelvavio.Windows.Forms
{
	public sealed class Tooltip
	{
		public const string TOOLTIPS_CLASS = "tooltips_class32";

		static NativeWindow _toolTipWindow = null;
		public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

		Tooltip(){}

		/// <summary>
		/// The tooltip argument is ignored; whichever window is current is destroyed.
		/// </summary>
		public static void hideToolTip(ITooltip tooltip)
		{
			if(_toolTipWindow != null)
				_toolTipWindow.DestroyHandle();
			_toolTipWindow = null;
		}

		public static void setTooltip(ITooltip tooltip, Point pt)
		{
		}

		public static void setTooltip(ITooltip tooltip)
		{
			// With no active form nothing happens, and an earlier tooltip stays shown.
			if(Form.ActiveForm == null) return;
			if(_toolTipWindow != null)
			{
				_toolTipWindow.DestroyHandle();
				_toolTipWindow = null;
			}
			// The old window is already gone here, so empty or null text simply leaves no tooltip.
			if(tooltip.TooltipText == null || tooltip.TooltipText == "")
				return;

			_toolTipWindow = new NativeWindow();
			CreateParams cp = new CreateParams();
			cp.ClassName = TOOLTIPS_CLASS;
			// Mono's window manager driver cannot title a window with a null caption.
			cp.Caption = string.Empty;
			cp.Style = unchecked((int)0x80000000) | 0x2 | 0x1; // WS_POPUP|TTS_NOPREFIX|TTS_ALWAYSTIP
			cp.Parent = tooltip.WindowHandle;
			_toolTipWindow.CreateHandle(cp);
			Win32.User32.SetWindowPos(_toolTipWindow.Handle, HWND_TOPMOST, 0,0,0,0, 0x0001|0x0002|0x0010); // SWP_NOSIZE|SWP_NOMOVE|SWP_NOACTIVATE

			Win32.TOOLINFO ti = new Win32.TOOLINFO();
			ti.cbSize = Marshal.SizeOf(ti);
			ti.uFlags = 0x0100|0x0010; //TTF_TRACK|TTF_ABSOLUTE
			ti.hwnd = tooltip.WindowHandle;
			ti.lpszText = tooltip.TooltipText;

			Color color = Color.Black;
			Color bkColor = ColorCollection.RollOverBackGround;
			int win32BkColor = ColorTranslator.ToWin32(bkColor);
			int win32Color = ColorTranslator.ToWin32(color);

			Win32.User32.GetClientRect(tooltip.WindowHandle, ref ti.rect);

			// The tooltip control copies the tool info, so the unmanaged copy is freed at the end.
			IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(ti));
			Marshal.StructureToPtr(ti, lParam, false);

			Win32.User32.SendMessage(_toolTipWindow.Handle, 0x400+50, IntPtr.Zero ,lParam); // TTM_ADDTOOLW
			Win32.User32.SendMessage(_toolTipWindow.Handle, 0x400+19, new IntPtr(win32BkColor) ,lParam); // TTM_SETTIPBKCOLOR
			Win32.User32.SendMessage(_toolTipWindow.Handle, 0x400+20, new IntPtr(win32Color) ,lParam); // TTM_SETTIPTEXTCOLOR
			Win32.User32.SendMessage(_toolTipWindow.Handle, 0x400+3, new IntPtr(3) ,new IntPtr(200)); // TTM_SETDELAYTIME
			// DestroyStructure releases the marshalled lpszText before FreeHGlobal releases the
			// block, so both must run after the last SendMessage.
			Marshal.DestroyStructure(lParam, typeof(Win32.TOOLINFO));
			Marshal.FreeHGlobal(lParam);
		}
	}
}
