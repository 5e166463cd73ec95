/*
 * Passes each window message to ProcessMessage subscribers first, and runs the default handling
 * only when no handler is attached or the handler leaves the handled flag false.
 */
using System.Windows.Forms;

namespace pelvavio.Win32
{
    /// <summary>
    /// Native Window with Message Event (Pre-Handler)
    /// </summary>
    public class NativeWindowWithEvent : System.Windows.Forms.NativeWindow
    {
        public event MessageEventHandler ProcessMessage = null;


        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (ProcessMessage != null)
            {
                // hb starts false, so a handler must set it to true to stop base processing of the
                // message.
                bool hb = false;
                ProcessMessage(this, ref m, ref hb);
                if (hb == false)
                {
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
