using System.Windows.Forms;

namespace pelvavio.Win32
{
    /// <summary>
    /// Pre-handler of NativeWindowWithEvent. Setting handled to true keeps the message from
    /// default processing.
    /// </summary>
    public delegate void MessageEventHandler(object sender, ref Message m, ref bool handled);
}
