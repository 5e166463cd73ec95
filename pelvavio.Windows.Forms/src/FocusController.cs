/*
 * Tracks one control as the focus holder, shared statically. Each GotFocus call moves a KeyUp
 * subscription from the previous holder to the sender and then raises gotNewFocus. The holder's
 * key-up events are rebroadcast through the static KeyUp event.
 */
using System;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
    public class FocusController
    {
        private static Control _hasFocus;

        public static Control FocusedControl
        {
            get
            {
                // A disposed control is dropped so callers get null.
                if (_hasFocus != null && _hasFocus.IsDisposed)
                {
                    _hasFocus = null;
                }
                return _hasFocus;
            }
        }

        public delegate void GotNewFocus(object sender);

        public static event GotNewFocus gotNewFocus;

        public static void GotFocus(Object sender, EventArgs e)
        {
            // Unhooking the previous holder stops its key-ups from still being forwarded after
            // focus moves.
            if (_hasFocus != null)
            {
                _hasFocus.KeyUp -=
                    new KeyEventHandler(keylistener_KeyUp);
            }

            // A sender that is not a Control leaves nothing tracked, but gotNewFocus still fires.
            _hasFocus = sender as Control;

            if (_hasFocus != null)
            {
                _hasFocus.KeyUp +=
                new KeyEventHandler(keylistener_KeyUp);
            }

            if (gotNewFocus != null)
            {
                gotNewFocus(sender);
            }
        }

        public static event KeyEventHandler KeyUp;

        private static void keylistener_KeyUp(Object sender, KeyEventArgs e)
        {
            if (KeyUp != null)
            {
                KeyUp(sender, e);
            }
        }
    }
}
