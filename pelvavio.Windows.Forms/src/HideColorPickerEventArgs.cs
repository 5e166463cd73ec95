/*
 * Event arguments that carry one settable DialogResult, which starts as DialogResult.None until
 * set.
 */
using System;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
	public class HideColorPickerEventArgs : System.EventArgs
	{
		private DialogResult _result;
		
		public HideColorPickerEventArgs()
		{
		}
		
		public DialogResult DialogResult
		{
			get {return _result;}
			set {_result = value;}
		}
	}
}
