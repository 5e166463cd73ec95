/*
 * Turns window creation, destruction and activation on the calling thread into events, each
 * carrying the window's handle, title, class name and extended style. The constructor builds the
 * hook delegate once, Install registers it and Uninstall removes it, and each does nothing when
 * the hook is already in that state. Every notification is passed on down the hook chain, whether
 * or not it raised an event.
 */
using System;
using System.Text;

namespace pelvavio.Win32
{
    /// <summary>
    /// WH_CBT hook on the current thread. Reports the creation, destruction and activation of
    /// windows while it is installed.
    /// </summary>
    public class LocalCbtHook
    {
        public delegate void CbtEventHandler(object sender, CbtEventArgs e);

        public event CbtEventHandler WindowCreated;
        public event CbtEventHandler WindowDestroyed;
        public event CbtEventHandler WindowActivated;

        private const int WH_CBT = 5;
        private const int HCBT_ACTIVATE = 5;
        private const int HCBT_CREATEWND = 3;
        private const int HCBT_DESTROYWND = 4;
        private const int GWL_EXSTYLE = -20;

        private IntPtr _hook = IntPtr.Zero;
        // Referenced here so the collector keeps it while the hook is installed.
        private User32.HookProc _hookProc;

        public LocalCbtHook()
        {
            _hookProc = new User32.HookProc(CbtProc);
        }

        public void Install()
        {
            if (_hook != IntPtr.Zero)
                return;
#pragma warning disable 618
            _hook = User32.SetWindowsHookEx(WH_CBT, _hookProc, IntPtr.Zero, AppDomain.GetCurrentThreadId());
#pragma warning restore 618
        }

        public void Uninstall()
        {
            if (_hook == IntPtr.Zero)
                return;
            User32.UnhookWindowsHookEx(_hook);
            _hook = IntPtr.Zero;
        }

        private IntPtr CbtProc(int code, IntPtr wParam, IntPtr lParam)
        {
            // wParam is the window handle for all three codes.
            switch (code)
            {
                case HCBT_CREATEWND:
                    Raise(WindowCreated, wParam);
                    break;
                case HCBT_DESTROYWND:
                    Raise(WindowDestroyed, wParam);
                    break;
                case HCBT_ACTIVATE:
                    Raise(WindowActivated, wParam);
                    break;
            }
            // Forwarding every code, handled or not, lets other hooks on the chain see the
            // notification.
            return User32.CallNextHookEx(_hook, code, wParam, lParam);
        }

        private void Raise(CbtEventHandler handler, IntPtr hwnd)
        {
            // Without a subscriber the window is not queried at all.
            if (handler == null)
                return;
            CbtEventArgs e = new CbtEventArgs();
            e.Handle = hwnd;
            // Title and class name are cut to 255 characters plus the terminator.
            StringBuilder sb = new StringBuilder(256);
            User32.GetWindowText(hwnd, sb, sb.Capacity);
            e.Title = sb.ToString();
            sb = new StringBuilder(256);
            User32.GetClassName(hwnd, sb, sb.Capacity);
            e.ClassName = sb.ToString();
            // The cast through uint keeps all 32 bits of the signed style value for the uint-based
            // ExStyles.
            e.Style = (ExStyles)(uint)User32.GetWindowLong(hwnd, GWL_EXSTYLE);
            // "#32770" is the dialog class, the class of a message box.
            e.IsDialogWindow = e.ClassName == "#32770";
            handler(this, e);
        }
    }
}
