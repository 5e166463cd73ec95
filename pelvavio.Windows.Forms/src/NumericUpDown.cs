/*
 * Extends the framework NumericUpDown to support ITooltip. It records the window handle under the
 * mouse, either the control itself or one of its child controls, and passes itself to
 * Tooltip.setTooltip when ShowToolTip is on. WindowHandle exposes that handle, which becomes zero
 * once the pointer leaves the client area or the control is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms {
	public class NumericUpDown : System.Windows.Forms.NumericUpDown, ITooltip {
		public NumericUpDown() {
			// Hooks the child controls the base class has created by this point, so entering them
			// also counts.
			foreach(Control c in this.Controls) {
				c.MouseEnter += new EventHandler(Child_MouseEnter);
				c.MouseLeave += new EventHandler(Child_MouseLeave);
			}
		}

		private void OnMouseEnter(Control c) {
			if(_showToolTip) {
				_currentToolTipReceiver = c.Handle;
				Tooltip.setTooltip(this);
			}
		}

		private void OnMouseLeave() {
			// Moving from a child to another part of the control keeps the handle; it is cleared
			// only when the pointer is outside the client rectangle.
			if(new Rectangle(Point.Empty, this.ClientSize).Contains(
				this.PointToClient(Control.MousePosition)) == false) {
				_currentToolTipReceiver = IntPtr.Zero;
			}
		}

		private void Child_MouseEnter(object sender, EventArgs e) {
			OnMouseEnter((Control)sender);
		}

		private void Child_MouseLeave(object sender, EventArgs e) {
			OnMouseLeave();
		}

		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			OnMouseEnter(this);
		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			OnMouseLeave();
		}

		public bool ShowToolTip {
			get { return _showToolTip; }
			set { _showToolTip = value; }
		}

		private bool _showToolTip;
		private bool _disposed = false;
		private IntPtr _currentToolTipReceiver;

		protected override void Dispose(bool disposing) {
			_disposed = true;
			base.Dispose(disposing);
		}

		private string _tooltip = "";

		public string TooltipText {
			get { return _tooltip; }
			set { _tooltip = value; }
		}

		public IntPtr WindowHandle {
			get {
				// After Dispose this reports zero whatever handle was recorded.
				if(_disposed)
					return IntPtr.Zero;
				return _currentToolTipReceiver;
			}
		}
	}
}
