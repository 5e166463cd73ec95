/*
 * Creates a native window from default CreateParams at construction so its messages reach the
 * inherited ProcessMessage event; Dispose destroys the handle.
 */
using System;
using System.Windows.Forms;

namespace pelvavio.Win32
{
    public class DummyWindowWithEvent : NativeWindowWithEvent, IDisposable
    {
        public DummyWindowWithEvent()
        {
            CreateParams windowClassParams = new CreateParams();
            // Mono's window manager driver cannot title a window with a null caption.
            windowClassParams.Caption = string.Empty;
            this.CreateHandle(windowClassParams);
        }

        #region IDisposable Member

        public void Dispose()
        {
            // Checking the handle lets Dispose be called again after the handle is gone without
            // calling DestroyHandle twice.
            if (Handle != IntPtr.Zero)
            {
                DestroyHandle();
            }
        }
        #endregion
    }
}
