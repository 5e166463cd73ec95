/*
 * Fallback Language whose members show one warning box on first use, when it is constructed with
 * true. They then return the id unchanged, a current-culture double parse, false and ".".
 */
using System.Windows.Forms;

namespace pelvavio.GUIBase.Helper {
	class DummyLanguage : Language {
		bool _needMessageBox = true;

		internal DummyLanguage(bool needMessageBox) {
			_needMessageBox = needMessageBox;
		}

		private void warnOnce() {
			if(_needMessageBox) {
				MessageBox.Show("please set pelvavio.GUIBase.Helper.Language.Instance before using pelvavio.GUIBase\n(\"pelvavio.GUIBase.Helper.Language.Instance = null\" is also ok)");
				_needMessageBox = false;
			}
		}

		public override string getStringForId(string id) {
			warnOnce();
			return id;
		}

		public override double StringToDoubleCurrentCulture(string val) {
			warnOnce();
			return double.Parse(val);
		}

		public override string DoubleToStringCurrentCulture(double val, string accuracy) {
			warnOnce();
			// The accuracy argument is ignored; "F" uses the current culture's default number of
			// decimal digits.
			return val.ToString("F");
		}

		public override bool IsAsianLanguage {
			get {
				warnOnce();
				return false;
			}
		}

		public override string NumberDecimalSeparator {
			get {
				warnOnce();
				return ".";
			}
		}
	}
}
