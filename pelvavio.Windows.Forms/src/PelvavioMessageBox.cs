using System;
using System.Windows.Forms;
using System.Drawing;

using pelvavio.GUIBase.Helper;
using pelvavio.Base;

namespace pelvavio.Windows.Forms
{
    public class PelvavioMessageBox : Form
    {
        private MessageBoxButtons _buttons = MessageBoxButtons.OK;
        private MessageBoxIcon    _icon = MessageBoxIcon.None;
        private MessageBoxDefaultButton _defButton = MessageBoxDefaultButton.Button1;

        /// <summary>
        /// Captions are looked up by the Language instance when each box is created, before the
        /// constructor body runs; the Abort to Cancel setters replace them afterwards.
        /// </summary>
        private String _textAbort = Language.Instance.getStringForId("@Application.Generic.Abort");
        private String _textIgnore = Language.Instance.getStringForId("@Application.Generic.Ignore");
        private String _textOk = Language.Instance.getStringForId("@Application.Generic.OK");
        private String _textRetry = Language.Instance.getStringForId("@Application.Generic.Retry");
        private String _textYes = Language.Instance.getStringForId("@Application.Generic.Yes");
        private String _textNo = Language.Instance.getStringForId("@Application.Generic.No");
        private String _textCancel = Language.Instance.getStringForId("@Application.Generic.Cancel");

        private Label _lblText;
        private Button _btn1;
        private Button _btn2;
        private Button _btn3;

        private Icon _iconImage;

        /// <summary>
        /// _rect is where OnPaint draws the icon. _offsetX is the horizontal space the icon takes,
        /// and stays 0 when there is no icon. _offsetY is the label height, and the button row sits
        /// 20 pixels below it.
        /// </summary>
        private Rectangle _rect;
        private Int32 _offsetY;
        private Int32 _offsetX;

        private String _text = "";
        private String _caption = "";

        public PelvavioMessageBox(String text) : this(text, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1)
        {}

        public PelvavioMessageBox(String text, String caption) : this(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1)
        {}

        public PelvavioMessageBox(String text, String caption, MessageBoxButtons buttons) : this(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1)
        {}

        public PelvavioMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon) : this(text, caption, buttons, icon, MessageBoxDefaultButton.Button1)
        {}

        /// <summary>
        /// The order matters: InitializeComponent needs the options stored first, and
        /// FillButtonsWithText needs the buttons and _offsetY that InitializeComponent creates.
        /// </summary>
        public PelvavioMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
        {
            _text      = text;
            _caption   = caption;
            _buttons   = buttons;
            _icon      = icon;
            _defButton = defButton;
            InitializeComponent();
            FillButtonsWithText();            	
        }

        /// <summary>
        /// Each text setter stores the caption and reruns FillButtonsWithText, so changes made
        /// before the dialog is shown are applied to the buttons and their positions.
        /// </summary>
        public String Abort 
        {
            set 
            {
               _textAbort = value;
               FillButtonsWithText();
            }
        }

        public String Ignore 
        {
            set 
            {
                _textIgnore = value; 
                FillButtonsWithText();
            }
        }

        public String Ok 
        {
            set 
            {
               _textOk = value; 
                FillButtonsWithText();
            }
        }

        public String Retry 
        {
            set 
            {
               _textRetry = value; 
               FillButtonsWithText();
            }
        }

        public String Yes 
        {
            set 
            {
               _textYes = value; 
               FillButtonsWithText();
            }
        }

        public String No 
        {
            set 
            {
                _textNo = value; 
                FillButtonsWithText();
            }
        }

        public String Cancel 
        {
            set 
            {
                _textCancel = value; 
                FillButtonsWithText();
            }
        }

        /// <summary>
        /// Sizes the form from the text. A text measured 200 wide and 30 high with no icon gives
        /// _offsetY 50, a form width of max(194, 248) = 248, buttons at y 70 and a client height of
        /// 109. Two-button layouts shift the buttons 35 pixels right, and FillButtonsWithText moves
        /// some of them again.
        /// </summary>
        private void InitializeComponent()
        {
            Int32 offsetAdd = 0;

            _lblText = new Label();
            _btn1 = new Button();
            _btn2 = new Button();
            _btn3 = new Button();

            if(_buttons.Equals(MessageBoxButtons.OKCancel) || _buttons.Equals(MessageBoxButtons.RetryCancel) || _buttons.Equals(MessageBoxButtons.YesNo)) {
                offsetAdd = 35;
            }

            SuspendLayout();

            switch(_icon)
            {
                case MessageBoxIcon.Asterisk:     _iconImage = SystemIcons.Asterisk; break;
                case MessageBoxIcon.Hand:         _iconImage = SystemIcons.Error; break;
                case MessageBoxIcon.Exclamation:  _iconImage = SystemIcons.Exclamation; break;
                case MessageBoxIcon.Question:     _iconImage = SystemIcons.Question; break;
            }

            if(! this._icon.Equals(MessageBoxIcon.None)) {
                _rect = new Rectangle(14, 14, _iconImage.Width, _iconImage.Height);
                _offsetX = _iconImage.Width + 14;
            }

            Size s = Label.NeededSize(_text, _lblText.Font, 448);
            _offsetY = s.Height + 20;

            _lblText.Location = new Point(14 + _offsetX, 14);
            _lblText.Name = "_lblText";
            _lblText.Size = new Size(s.Width + 20, this._offsetY);
            _lblText.Text = this._text;

            Int32 width = Math.Max(180 + _offsetX + 14, s.Width + 20 + _offsetX + 14 + 14);

            _btn1.AutoResize = true;
            _btn1.Location = new Point((width / 3) + offsetAdd, 20 + _offsetY);
            _btn1.Name = "_btn1";
            _btn1.Size = new Size(70, 24);
            _btn1.TabIndex = 1;
            _btn1.SizeChanged += new EventHandler(_btn1_SizeChanged);

            _btn2.AutoResize = true;
            _btn2.Location = new Point((width/3) + 80 + offsetAdd, 20 + _offsetY);
            _btn2.Name = "_btn2";
            _btn2.Size = new Size(70, 24);
            _btn2.TabIndex = 2;
            _btn2.SizeChanged += new EventHandler(_btn2_SizeChanged);

            _btn3.AutoResize = true;
            _btn3.Location = new Point((width/3) + 160 + offsetAdd, 20 + _offsetY);
            _btn3.Name = "_btn3";
            _btn3.Size = new Size(70, 24);
            _btn3.TabIndex = 3;

            ClientSize = new Size(width, 59 + _offsetY);
            Controls.Add(this._btn1);
            Controls.Add(this._btn2);
            Controls.Add(this._btn3);
            Controls.Add(this._lblText);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Name = "MessageBox";
            StartPosition = FormStartPosition.CenterParent;
            Text = _caption;
            ResumeLayout(false);

        }

        /// <summary>
        /// Called with no owner, the dialog centres on the screen instead of on a parent, unless a
        /// Location was set.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if(StartPosition != FormStartPosition.Manual)
                StartPosition = FormStartPosition.CenterScreen;
            return base.ShowDialog();
        }

        /// <summary>
        /// A null owner centres the dialog on the screen, while an explicit Location, which sets
        /// Manual, is kept as it is.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            if(owner == null && StartPosition != FormStartPosition.Manual)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            return base.ShowDialog(owner);
        }

        /// <summary>
        /// Each Show overload uses the active form as owner. The box is disposed as soon as the
        /// modal loop returns, so the result is read from ShowDialog rather than from the box.
        /// </summary>
        public static new DialogResult Show(String text)
        {
            PelvavioMessageBox box = new PelvavioMessageBox(text);
            Form activeForm = ActiveForm;
            if(activeForm == null)
            {
                box.StartPosition = FormStartPosition.CenterScreen;
            }
            DialogResult result = box.ShowDialog(activeForm);
            box.Dispose();
            return result;
        }

        public static DialogResult Show(String text, String caption)
        {
            PelvavioMessageBox box = new PelvavioMessageBox(text, caption);
            Form activeForm = ActiveForm;
            if(activeForm == null)
            {
                box.StartPosition = FormStartPosition.CenterScreen;
            }
            DialogResult result = box.ShowDialog(activeForm);
            box.Dispose();
            return result;
        }

        public static DialogResult Show(String text, String caption, MessageBoxButtons buttons)
        {
            PelvavioMessageBox box = new PelvavioMessageBox(text, caption, buttons);
            Form activeForm = ActiveForm;
            if(activeForm == null)
            {
                box.StartPosition = FormStartPosition.CenterScreen;
            }
            DialogResult result = box.ShowDialog(activeForm);
            box.Dispose();
            return result;
        }

        public static DialogResult Show(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            PelvavioMessageBox box = new PelvavioMessageBox(text, caption, buttons, icon);
            Form activeForm = ActiveForm;
            if(activeForm == null)
            {
                box.StartPosition = FormStartPosition.CenterScreen;
            }
            DialogResult result = box.ShowDialog(activeForm);
            box.Dispose();
            return result;
        }

        public static DialogResult Show(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
        {
            PelvavioMessageBox box = new PelvavioMessageBox(text, caption, buttons, icon, defButton);
            Form activeForm = ActiveForm;
            if(activeForm == null)
            {
                box.StartPosition = FormStartPosition.CenterScreen;
            }
            DialogResult result = box.ShowDialog(activeForm);
            box.Dispose();
            return result;
        }

        /// <summary>
        /// Assigns each visible button a caption and the DialogResult that closes the modal dialog.
        /// Three-button sets widen the form when needed, two-button sets centre the pair 10 pixels
        /// apart and hide the third button, and any other value shows a single OK button.
        /// </summary>
        private void FillButtonsWithText()
        {
            switch(_buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                {
                    _btn1.Text = _textAbort;
                    _btn1.DialogResult = DialogResult.Abort;
                    _btn2.Text = _textRetry;
                    _btn2.DialogResult = DialogResult.Retry;
                    _btn3.Text = _textIgnore;
                    _btn3.DialogResult = DialogResult.Ignore;
                    // The form grows to hold the third button, with the same 14 pixel margin.
                    ClientSize = new Size(Math.Max(ClientSize.Width, _btn3.Right + 14), ClientSize.Height);
                    break;
                }
                case MessageBoxButtons.YesNoCancel:
                {
                    _btn1.Text = _textYes;
                    _btn1.DialogResult = DialogResult.Yes;
                    _btn2.Text = _textNo;
                    _btn2.DialogResult = DialogResult.No;
                    _btn3.Text = _textCancel;
                    _btn3.DialogResult = DialogResult.Cancel;
                    ClientSize = new Size(Math.Max(ClientSize.Width, _btn3.Right + 14), ClientSize.Height);
                    break;
                }
                case MessageBoxButtons.RetryCancel:
                {
                    _btn1.Text = _textRetry;
                    _btn1.DialogResult = DialogResult.Retry;
                    // Centring uses the form's outer Width, including its border. With Width 300
                    // and two 70-pixel buttons, the first starts at (300-70-70-10)/2 = 75.
                    _btn1.Location = new Point((this.Width - _btn1.Width - _btn2.Width - 10) / 2, 20 + _offsetY);
                    _btn2.Text = _textCancel;
                    _btn2.DialogResult = DialogResult.Cancel;
                    // The second button follows 10 pixels after the first, so with Width 300 it
                    // lands at 75+70+10 = 155.
                    _btn2.Location = new Point((this.Width - _btn1.Width - _btn2.Width - 10) / 2 + _btn1.Width + 10, 20 + _offsetY);
                    _btn3.Hide();
                    break;
                }
                case MessageBoxButtons.YesNo:
                {
                    _btn1.Text = _textYes;
                    _btn1.DialogResult = DialogResult.Yes;
                    _btn1.Location = new Point((this.Width - _btn1.Width - _btn2.Width - 10) / 2, 20 + _offsetY);
                    _btn2.Text = _textNo;
                    _btn2.DialogResult = DialogResult.No;
                    _btn2.Location = new Point((this.Width - _btn1.Width - _btn2.Width - 10) / 2 + _btn1.Width + 10, 20 + _offsetY);
                    _btn3.Hide();
                    break;
                }
                case MessageBoxButtons.OKCancel:
                {
                    _btn1.Text = _textOk;
                    _btn1.DialogResult = DialogResult.OK;
                    _btn1.Location = new Point((this.Width - _btn1.Width - _btn2.Width - 10) / 2, 20 + _offsetY);
                    _btn2.Text = _textCancel;
                    _btn2.DialogResult = DialogResult.Cancel;
                    _btn2.Location = new Point((this.Width - _btn1.Width - _btn2.Width - 10) / 2 + _btn1.Width + 10, 20 + _offsetY);
                    _btn3.Hide();
                    break;
                }
                default:
                {
                    _btn1.Hide();
                    _btn2.Text = _textOk;
                    _btn2.DialogResult = DialogResult.OK;
                    // The single OK button uses the middle control and is centred on its own: with
                    // Width 300 it sits at (300-70)/2 = 115.
                    _btn2.Location = new Point((this.Width - _btn2.Width) / 2, 20 + _offsetY);
                    _btn3.Hide();
                    break;
                }
            }
        }

        /// <summary>
        /// The default button is selected each time the form becomes visible rather than in the
        /// constructor, so focus lands on it when the dialog opens.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if(Visible)
            {
                switch(_defButton)
                {
                    case MessageBoxDefaultButton.Button1:
                    {
                        _btn1.Select();
                        break;
                    }
                    case MessageBoxDefaultButton.Button2:
                    {
                        _btn2.Select();
                        break;
                    }
                    case MessageBoxDefaultButton.Button3:
                    {
                        _btn3.Select();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The icon is drawn unstretched into the rectangle set during layout; with
        /// MessageBoxIcon.None, _iconImage stays null and nothing is drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if(_iconImage != null)
            {
                e.Graphics.DrawIconUnstretched(_iconImage, _rect);
            }
        }

        /// <summary>
        /// When a button changes size, the buttons after it are moved to start 10 pixels after its
        /// right edge, keeping the row together on the same y as the layout.
        /// </summary>
        private void _btn1_SizeChanged(object sender, EventArgs e)
        {
            _btn2.Location = new Point(this._btn1.Right + 10, 20 + this._offsetY);
            _btn3.Location = new Point(this._btn2.Right + 10, 20 + this._offsetY);
        }

        private void _btn2_SizeChanged(object sender, EventArgs e)
        {
            _btn3.Location = new Point(this._btn2.Right + 10, 20 + this._offsetY);
        }

        /// <summary>
        /// Setting Location switches StartPosition to Manual, so the ShowDialog and Show methods
        /// keep the given position instead of centring the dialog.
        /// </summary>
        public new Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                StartPosition = FormStartPosition.Manual;
                base.Location = value;
            }
        }
    }
}
