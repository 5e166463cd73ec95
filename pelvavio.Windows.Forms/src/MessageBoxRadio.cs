/*
 * Shows a standard message box with a column of radio buttons added below its message, and returns
 * the pressed button combined with the 1-based index of the chosen radio. Show installs a local
 * CBT hook around the blocking MessageBox.Show call. The hook's WindowCreated handler records the
 * dialog handle. WindowActivated measures the dialog font, moves the buttons down, makes the
 * dialog taller and creates the radios once, and WindowDestroyed reads which radio is checked into
 * _intCheck before Show maps the result. The fields carry this state between the hook callbacks
 * and Show, so one instance serves one dialog at a time.
 */
using System;
using System.Windows.Forms;
using pelvavio.Win32;
using System.Drawing;

namespace pelvavio.Windows.Forms
{
    public class MessageBoxRadio
    {
        /// <summary>
        /// Handle of the dialog being changed; the handlers compare against it to ignore other
        /// windows.
        /// </summary>
        protected IntPtr _hwnd = IntPtr.Zero;
        protected LocalCbtHook _cbt;
        protected IntPtr[] _hwndRadionBtn;
        /// <summary>
        /// Set on the first activation so the radios are created only once even when the dialog is
        /// activated again; cleared when a dialog is created or destroyed.
        /// </summary>
        protected bool _bInit;
        /// <summary>
        /// Set to the 1-based index of the radio found checked when the dialog closes.
        /// </summary>
        protected int _intCheck;
        protected string[]_strRadio;

        /// <summary>
        /// Pixel height of the dialog font, truncated; each radio row is this height plus 2 pixels.
        /// </summary>
        private int _fCurHeight;
        public MessageBoxRadio()
        {
            _cbt = new LocalCbtHook();
            _cbt.WindowCreated += new LocalCbtHook.CbtEventHandler(WndCreated);
            _cbt.WindowDestroyed += new LocalCbtHook.CbtEventHandler(WndDestroyed);
            _cbt.WindowActivated += new LocalCbtHook.CbtEventHandler(WndActivated);
        }
        public int Show(AdvancedDialogResult adr, string[] strRadio, string strText, string strTitle, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, adr, strRadio, strText, strTitle, buttons, icon);
        }

        public int Show(Form parent, AdvancedDialogResult adr, string[] strRadio, string strText, string strTitle, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            _strRadio = strRadio;
            // Sized before the hook is installed because the activation and destroy handlers size
            // their loops by this array; a null strRadio throws here.
            _hwndRadionBtn = new IntPtr[strRadio.Length];
            // The hook must be in place before MessageBox.Show creates the dialog so that
            // WindowCreated sees it, and it is removed once the modal call returns.
            _cbt.Install();
            DialogResult dr;
            if (parent != null)
            {
                dr = MessageBox.Show(parent, strText, strTitle, buttons, icon);
            }
            else
            {
                dr = MessageBox.Show(strText, strTitle, buttons, icon);
            }
            _cbt.Uninstall();            
            
            // Maps the plain result onto AdvancedDialogResult; a value not listed leaves adr as
            // the caller passed it.
            switch (dr)
            {
                case DialogResult.Abort:
                    adr = AdvancedDialogResult.Abort;
                    break;
                case DialogResult.Cancel:
                    adr = AdvancedDialogResult.Cancel;
                    break;
                case DialogResult.Ignore:
                    adr = AdvancedDialogResult.Ignore;
                    break;
                case DialogResult.No:
                    adr = AdvancedDialogResult.No;
                    break;
                case DialogResult.None:
                    adr = AdvancedDialogResult.None;
                    break;
                case DialogResult.OK:
                    adr = AdvancedDialogResult.OK;
                    break;
                case DialogResult.Retry:
                    adr = AdvancedDialogResult.Retry;
                    break;
                case DialogResult.Yes:
                    adr = AdvancedDialogResult.Yes;
                    break;
            }
            // Example: if Yes is pressed with the second radio checked, the result is
            // (int)AdvancedDialogResult.Yes | 2.
            return (int)adr | _intCheck;
        }

        public int Show(AdvancedDialogResult dr, string[] strRadio, string strText, string strTitle, MessageBoxButtons buttons)
        {
            return Show(dr, strRadio, strText, strTitle, buttons, MessageBoxIcon.None);
        }
        public int Show(AdvancedDialogResult dr, string[] strRadio, string strText, string strTitle)
        {
            return Show(dr, strRadio, strText, strTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
        }
        public int Show(AdvancedDialogResult dr, string[] strRadio, string strText)
        {
            return Show(dr, strRadio, strText, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }


        private void WndCreated(object sender, CbtEventArgs e)
        {
            // Only dialog-class windows are recorded, so other windows created while the hook runs
            // do not replace the handle.
            if (e.IsDialogWindow)
            {
                _bInit = false;
                _hwnd = e.Handle;
            }
        }
        private void WndDestroyed(object sender, CbtEventArgs e)
        {
            if (e.Handle != _hwnd) return;

            _bInit = false;
            _hwnd = IntPtr.Zero;
           
            // GetValue current select radio button
            for (int i = 0; i < _hwndRadionBtn.Length; i++)
            {
                // BM_GETCHECK returns 1 for a checked button; the scan stops at the first checked
                // radio.
                if ((int)User32.SendMessage(_hwndRadionBtn[i],
                    (int)BUTTONMESSAGES.BM_GETCHECK, IntPtr.Zero, IntPtr.Zero) == 1)
                {
                    _intCheck = i + 1;
                    break;
                }
            }
            // Adjust button position
            for (int dlgID = 1; dlgID <= 7; dlgID++)
            {
                IntPtr c = User32.GetDlgItem(_hwnd, dlgID);
                if (c != IntPtr.Zero)
                {
                    RECT r = new RECT();
                    User32.GetWindowRect(c, ref r);
                    POINT p = new POINT();
                    p.x = r.left; p.y = r.top;
                    User32.ScreenToClient(_hwnd, ref p);
                    int l = p.x;
                    int t = p.y;
                    User32.MoveWindow(c, l, t - (_fCurHeight + 2) * 2 * _hwndRadionBtn.Length,
                        r.right - r.left, r.bottom - r.top, true);
                }
            }

        }
        private void WndActivated(object sender, CbtEventArgs e)
        {
            // Ignores activations of any window other than the recorded dialog.
            if (_hwnd != e.Handle || e.Handle == IntPtr.Zero) return;

            if (_bInit) return;
            _bInit = true;


            IntPtr chfont;
            // Takes the font from the control with ID 0xFFFF when that control exists, otherwise
            // from the dialog itself, and falls back to a fixed font when neither returns one.
            IntPtr hControl = User32.GetDlgItem(_hwnd, 0xFFFF);
            if (hControl != IntPtr.Zero)
            {
                chfont = User32.SendMessage(hControl, (int)WINDOWSMESSAGES.WM_GETFONT, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                // MessageBox.Show does not have DLGX, DLGY
                // GetFont() doesn't works.
                chfont = User32.SendMessage(_hwnd, (int)WINDOWSMESSAGES.WM_GETFONT, IntPtr.Zero, IntPtr.Zero);
            }
            Font font;
            if (chfont == IntPtr.Zero)
            {
                font = FontCollection.Arial11pxFont;
            }
            else
            {
                font = Font.FromHfont(chfont);
            }
            _fCurHeight = (int)font.GetHeight();

            int l, t;
            // The left edge for the radios comes from the message text control, converted from
            // screen coordinates to dialog client coordinates, which MoveWindow and CreateWindowEx
            // expect for child windows.
            IntPtr hStatic = User32.GetDlgItem(_hwnd, 20); // メッセージ用静的テキスト
            t = 0;
            if (hStatic != IntPtr.Zero)
            {
                RECT r = new RECT();
                User32.GetWindowRect(hStatic, ref r);
                POINT p = new POINT();
                p.x = r.left; p.y = r.top;
                User32.ScreenToClient(_hwnd, ref p);
                l = p.x;
            }
            else
            {
                // Hack
                l = (int)(font.GetHeight());
            }

            // Example: with a 15-pixel font and three radios, adjHeight is (15+2)*3 = 51, so the
            // buttons move down 56 pixels, the dialog grows by 56 pixels and the radios sit at t,
            // t+17 and t+34.
            int adjHeight = (_fCurHeight + 2) * _hwndRadionBtn.Length;
            // Adjust button position downside
            for (int i = 1; i <= 7; i++)
            {
                // IDs 1 to 7 are the standard command IDs IDOK through IDNO, so whichever of these
                // buttons the box has are moved; IDs that are not present return IntPtr.Zero and
                // are skipped.
                IntPtr c = User32.GetDlgItem(_hwnd, i);
                if (c != IntPtr.Zero)
                {
                    RECT r = new RECT();
                    User32.GetWindowRect(c, ref r);
                    POINT p = new POINT();
                    p.x = r.left; p.y = r.top;
                    User32.ScreenToClient(_hwnd, ref p);
                    int left = p.x;
                    int top = p.y;
                    User32.MoveWindow(c, left, top + 5 + adjHeight, r.right - r.left, r.bottom - r.top, true);
                }
            }
            if (hControl != IntPtr.Zero)
            {
                RECT r = new RECT();
                User32.GetWindowRect(hControl, ref r);
                POINT p = new POINT();
                p.x = r.left; p.y = r.top;
                User32.ScreenToClient(_hwnd, ref p);
                l = p.x;
                // When that control exists, the radios are aligned with its left edge and start
                // one font height plus 20 pixels below its top; otherwise t stays 0.
                t = p.y + _fCurHeight + 10 + 10;
            }
            // Detail button
            IntPtr hButtonDetail = User32.GetDlgItem(_hwnd, 0xCAFE);
            if (hButtonDetail != IntPtr.Zero)
            {
                RECT rButtonDetail = new RECT();
                User32.GetWindowRect(hButtonDetail, ref rButtonDetail);
                POINT pButtonDetail = new POINT();
                pButtonDetail.x = rButtonDetail.left;
                pButtonDetail.y = rButtonDetail.top;
                User32.ScreenToClient(_hwnd, ref pButtonDetail);
                int wButtonDetail = rButtonDetail.right - rButtonDetail.left;
                // This control moves down by the same offset as the buttons and is also made 5
                // pixels taller.
                int heightButtonDetail = rButtonDetail.bottom - rButtonDetail.top + 5;
                User32.MoveWindow(hButtonDetail, pButtonDetail.x, 
                    pButtonDetail.y + adjHeight + 5, wButtonDetail, heightButtonDetail, true);
            }
            
            // Extend dialog height
            RECT rdlg = new RECT();
            User32.GetWindowRect(_hwnd, ref rdlg);
            int hdlg = rdlg.bottom - rdlg.top;
            // The height grows by exactly the distance the buttons moved, so they stay inside the
            // dialog.
            User32.MoveWindow(_hwnd, rdlg.left, rdlg.top,
                rdlg.right - rdlg.left, hdlg + adjHeight + 5, true);

            for (int i = 0; i < _hwndRadionBtn.Length; i++)
            {
                // Each radio runs from l to the dialog's outer width, sits one row (font height
                // plus 2) below the previous one, and takes its label from the matching strRadio
                // entry.
                _hwndRadionBtn[i] = User32.CreateWindowEx(0,
                                                             "button",
                                                             _strRadio[i],
                                                            (int)(WINDOWSTYLE.WS_VISIBLE | WINDOWSTYLE.WS_CHILD |
                                                             WINDOWSTYLE.WS_TABSTOP | WINDOWSTYLE.BS_AUTORADIOBUTTON),
                                                             l,
                                                             t + (_fCurHeight + 2) * i,
                                                             rdlg.right - rdlg.left - l,
                                                            (int)font.GetHeight(),
                                                             _hwnd,
                                                             IntPtr.Zero,
                                                             IntPtr.Zero,
                                                             IntPtr.Zero);
                // Gives each radio the dialog's font and redraws it; a zero font handle selects
                // the default system font.
                User32.SendMessage(_hwndRadionBtn[i], (int)WINDOWSMESSAGES.WM_SETFONT, chfont, new IntPtr(1));
                // Checking the first radio makes index 1 the result when the user changes nothing.
                if (i == 0)
                {
                    User32.SendMessage(_hwndRadionBtn[i], (int)pelvavio.Win32.BUTTONMESSAGES.BM_SETCHECK,
                        new IntPtr(1), IntPtr.Zero);
                }
            }
            // Only a font made from the dialog's handle is this method's to dispose.
            if (chfont != IntPtr.Zero)
                font.Dispose();
        }
    }

}
