/*
 * Builds one demo window that puts the library's menu items, label, text box, radio buttons,
 * progress bar, histogram, status bar panels and two message boxes to use. The constructor creates
 * every control and wires its handlers. A 200 ms timer then keeps the progress bar and the status
 * bar's progress panel moving together. Menu entries, the status bar button and both dialogs
 * report their outcome through one shared text panel. Main installs PlainLanguage before the form
 * is built.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using pelvavio.Base;
using pelvavio.GUIBase.Helper;
using pelvavio.Windows.Forms;

namespace example
{
    /// <summary>
    /// Shows the controls of pelvavio.Windows.Forms at work in one window.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Shared status text: the menu handlers, the status bar button and both dialog methods all
        /// write their outcome here.
        /// </summary>
        private readonly pelvavio.Windows.Forms.StatusBarPanel _textPanel = new pelvavio.Windows.Forms.StatusBarPanel();
        private readonly pelvavio.Windows.Forms.ProgressBar _progress = new pelvavio.Windows.Forms.ProgressBar();
        /// <summary>
        /// Mirrors _progress inside the status bar; nothing but the timer's Tick handler sets its
        /// value.
        /// </summary>
        private readonly StatusBarPanelProgress _panelProgress = new StatusBarPanelProgress();
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and may touch the controls
        /// directly; ticks only arrive once Application.Run is pumping messages.
        /// </summary>
        private readonly Timer _timer = new Timer();

        public MainForm()
        {
            Text = "pelvavio example";
            ClientSize = new Size(420, 330);
            BackColor = ColorCollection.BackGround;

            pelvavio.Windows.Forms.MenuItem check = new pelvavio.Windows.Forms.MenuItem("Checked item");
            check.Checked = true;
            // The lambda captures check itself, so each click flips the checkmark of the item that
            // was clicked.
            check.Click += (s, e) => check.Checked = !check.Checked;
            pelvavio.Windows.Forms.MenuItem shortcut = new pelvavio.Windows.Forms.MenuItem("Say hello", (s, e) => _textPanel.Text = "Hello");
            // Ctrl+H runs the same handler as a click and sets the status text to Hello.
            shortcut.Shortcut = Keys.Control | Keys.H;
            Menu = new MainMenu(new System.Windows.Forms.MenuItem[] {
                new pelvavio.Windows.Forms.MenuItem("File", new pelvavio.Windows.Forms.MenuItem[] {
                    new pelvavio.Windows.Forms.MenuItem("Message box...", (s, e) => ShowMessageBox()),
                    new pelvavio.Windows.Forms.MenuItem("Message box with choices...", (s, e) => ShowRadioBox()),
                    check,
                    shortcut,
                    new pelvavio.Windows.Forms.MenuItem("Exit", (s, e) => Close())
                })
            });

            pelvavio.Windows.Forms.Label label = new pelvavio.Windows.Forms.Label();
            label.Text = "A painted label";
            label.Location = new Point(10, 10);
            label.Size = new Size(200, 20);

            pelvavio.Windows.Forms.TextBox textBox = new pelvavio.Windows.Forms.TextBox();
            textBox.Text = "Type here";
            textBox.Location = new Point(10, 35);
            textBox.Size = new Size(200, 20);

            pelvavio.Windows.Forms.RadioButton first = new pelvavio.Windows.Forms.RadioButton();
            first.Text = "First";
            first.Checked = true;
            first.Location = new Point(10, 65);
            pelvavio.Windows.Forms.RadioButton second = new pelvavio.Windows.Forms.RadioButton();
            second.Text = "Second";
            second.Location = new Point(10, 90);

            _progress.Location = new Point(10, 120);
            _progress.Size = new Size(200, 16);
            _progress.Step = 5;
            _timer.Interval = 200;
            _timer.Tick += (s, e) =>
            {
                // Wraps around instead of stopping. Once Maximum is reached, the value drops to
                // Minimum before the step. With the default range of 0 to 100 and a step of 5, the
                // values run 5, 10, ..., 100, then 5 again.
                _progress.Value = _progress.Value >= _progress.Maximum ? _progress.Minimum : _progress.Value;
                _progress.PerformStep();
                // Shows the stepped value, e.g. "35 %"; it reads as a percentage only because the
                // range is 0 to 100.
                _progress.Text = _progress.Value + " %";
                // StatusBarPanelProgress throws for values outside its range (see
                // StatusBarPanelProgress_RangeRules), so this copy relies on the bar's 0 to 100
                // range fitting the panel's.
                _panelProgress.Value = _progress.Value;
            };
            _timer.Start();

            Histogram histogram = new Histogram();
            histogram.Location = new Point(230, 10);
            histogram.setHistogram(MakeHistogram());

            pelvavio.Windows.Forms.StatusBar statusBar = new pelvavio.Windows.Forms.StatusBar();
            statusBar.ShowPanels = true;
            _textPanel.Text = "Ready";
            _textPanel.Width = 200;
            _panelProgress.Width = 100;
            StatusBarPanelButton button = new StatusBarPanelButton();
            button.Text = "Press";
            button.Width = 60;
            button.Click += (s, e) => _textPanel.Text = "Button pressed";
            // Panels sit left to right in array order: the 200 px text panel, the 100 px progress
            // panel, then the 60 px button.
            statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] { _textPanel, _panelProgress, button });

            Controls.AddRange(new Control[] { label, textBox, first, second, _progress, histogram, statusBar });
        }

        /// <summary>
        /// Made-up values: 256 per channel, a curve for each colour and their mean as luminance.
        /// </summary>
        private static HistogramStruct MakeHistogram()
        {
            HistogramStruct histo = new HistogramStruct();
            // Four channels of 256 values each, matching the four arrays filled below.
            histo.channelCount = 4;
            histo.valueCount = 256;
            histo.valueArray_0 = new double[256];
            histo.valueArray_1 = new double[256];
            histo.valueArray_2 = new double[256];
            histo.valueArray_3 = new double[256];
            for (int i = 0; i < 256; i++)
            {
                // Three bell curves that peak at 70, 130 and 190, with widths 40, 50 and 30. At i
                // = 100 the first gives exp(-(30/40)^2), about 0.57.
                histo.valueArray_1[i] = Math.Exp(-Math.Pow((i - 70) / 40.0, 2));
                histo.valueArray_2[i] = Math.Exp(-Math.Pow((i - 130) / 50.0, 2));
                histo.valueArray_3[i] = Math.Exp(-Math.Pow((i - 190) / 30.0, 2));
                // Channel 0 is the mean of the three, so it stays between 0 and 1 and never
                // exceeds the highest curve.
                histo.valueArray_0[i] = (histo.valueArray_1[i] + histo.valueArray_2[i] + histo.valueArray_3[i]) / 3;
            }
            return histo;
        }

        private void ShowMessageBox()
        {
            DialogResult result = PelvavioMessageBox.Show("Do you want to save the changes to the document before you close it?", "Message box", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // The answer is only shown, e.g. "Message box: Cancel"; nothing else acts on it.
            _textPanel.Text = "Message box: " + result;
        }

        private void ShowRadioBox()
        {
            // Show returns one int that holds both the dialog result and the chosen radio index,
            // split apart below.
            int result = new MessageBoxRadio().Show(AdvancedDialogResult.None, new[] { "Small", "Medium", "Large" },
                "Which size?", "Message box with choices", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            // The bits above the low byte are cast back to AdvancedDialogResult, and the low byte
            // is the radio index. For example, 0x102 splits into (AdvancedDialogResult)0x100 and
            // radio 2.
            _textPanel.Text = string.Format("Choices: {0}, radio {1}", (AdvancedDialogResult)(result & ~0xFF), result & 0xFF);
        }

        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Set before the form is built, so the controls its constructor creates use
            // PlainLanguage rather than the fallback a null Instance yields.
            Language.Instance = new PlainLanguage();
            Application.Run(new MainForm());
        }
    }

    /// <summary>
    /// Plain words for the library's @Application.Generic.* captions ("@Application.Generic.Yes"
    /// gives "Yes"); other ids come back unchanged, numbers use the current culture.
    /// </summary>
    public class PlainLanguage : Language
    {
        private const string _generic = "@Application.Generic.";

        public override string getStringForId(string id)
        {
            // Strips the prefix, so "@Application.Generic.Cancel" becomes "Cancel". Every other id
            // comes back as is, and a null id throws because StartsWith is called on it.
            return id.StartsWith(_generic) ? id.Substring(_generic.Length) : id;
        }

        public override double StringToDoubleCurrentCulture(string val)
        {
            // double.Parse throws FormatException for text that is not a number in the current
            // culture; no fallback value is returned.
            return double.Parse(val, CultureInfo.CurrentCulture);
        }

        public override string DoubleToStringCurrentCulture(double val, string accuracy)
        {
            // accuracy is a .NET numeric format string; for example, "F2" turns 1.5 into "1.50"
            // under en-US.
            return val.ToString(accuracy, CultureInfo.CurrentCulture);
        }

        public override bool IsAsianLanguage
        {
            get { return false; }
        }

        public override string NumberDecimalSeparator
        {
            // Read from the thread's culture on every call, so it follows any later culture
            // change.
            get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }
    }
}
