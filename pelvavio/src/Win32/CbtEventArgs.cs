/*
 * Carries the handle, title, class name, dialog flag and extended styles of a window for a CBT
 * event, and ToString formats all five on one line.
 */
using System;


namespace pelvavio.Win32
{
    public class CbtEventArgs : EventArgs
    {
        public IntPtr Handle;
        public string Title;
        public string ClassName;
        public bool IsDialogWindow;
        public ExStyles Style;

        public override string ToString()
        {
            return String.Format("CbtEventArgs Handle:{0} Title:{1} IsDialogWindow:{2} Styles:{3} ClassName{4}", Handle.ToString(), Title, IsDialogWindow, Style, ClassName);
        }
    }
}
