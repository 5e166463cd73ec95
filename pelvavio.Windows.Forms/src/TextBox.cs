/*
 * A text box that draws its own two-pixel border. With the native border off, the window procedure
 * takes 2 px from each side of the client area during the non-client size calculation, and paints
 * the frame into that margin after each 0x000F message. It also filters typed characters by a code
 * range, reports the caret column through edit-control messages, and deletes the selection for the
 * char 127 shortcut. A tooltip is shown on mouse entry when one is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ImagesCPP;
namespace pelvavio.Windows.Forms
{
	public class TextBox : System.Windows.Forms.TextBox, IShortCutReceiver,ITooltip 
	{
		string _tooltip = "";
		bool _showToolTip;
		protected Keys _lastKey = Keys.None;
		int _allowedCharacterRangeMin = 0 ;
		int _allowedCharacterRangeMax = int.MaxValue;

		protected bool _doNotFireControlHelperEvents = true;
		protected bool _dontPlaySound = true;


		public TextBox()
		{
			// The native border is turned off because WndProc draws the frame itself.
			BackColor = ColorCollection.TextboxBackGround;
			base.BorderStyle = BorderStyle.None; 
			base.AutoSize =false ;
		}
		//Replace BorderStyle attribute
		public new BorderStyle BorderStyle 
		{
			// Always reports FixedSingle and ignores assignments, so the native border stays off.
			get{			     
				return BorderStyle.FixedSingle;
			}
			set{
				}
		}

		public new bool ShowTooltip
		{
			get
			{
				return _showToolTip;
			}
			set
			{
				_showToolTip = value;
			}
		}


		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				// HACKHACK: The text box control in Win2k has a bug drawing proportional fonts
				//					keep the current font if windows 2000
				System.Version ver = System.Environment.OSVersion.Version;
				if (ver.Major != 5 || ver.Minor != 0)
				{
					base.Font = value;
				}
			}
		}


		#region Event handling

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			// Refresh on entry and exit repaints the control along with its frame.
			this.Refresh();

			if(_showToolTip)
				Tooltip.setTooltip(this);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			this.Refresh();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			// Alt+Ctrl+A clears the selection.
			if(e.Alt & e.Control & e.KeyCode == Keys.A)
				DeselectAll(); 
		}
     
		#endregion
		protected override  void WndProc(ref Message msg)
		{
			try
			{
				base.WndProc(ref msg);
				// With a nonzero WParam, the lParam holds an NCCALCSIZE_PARAMS whose first
				// rectangle is shrunk; otherwise it holds a single RECT. Either way 2 px per side
				// leave room for the frame, e.g. 0,0,100,20 becomes 2,2,98,18.
				if (msg.Msg == 131)
					if(msg.WParam != IntPtr.Zero)
					{
						Win32.NCCALCSIZE_PARAMS p = (Win32.NCCALCSIZE_PARAMS)Marshal.PtrToStructure(msg.LParam, typeof(Win32.NCCALCSIZE_PARAMS));
						Win32.RECT clientRect = p.rgrc0;
						clientRect.left += 2;
						clientRect.top+= 2;
						clientRect.right -=2; 
						clientRect.bottom -= 2; 
						p.rgrc0 = clientRect;
						Marshal.StructureToPtr(p,msg.LParam,false);
					}
					else
					{
						Win32.RECT clientRect = (Win32.RECT)Marshal.PtrToStructure(msg.LParam, typeof(Win32.RECT));
						clientRect.left += 2;
						clientRect.top+= 2;
						clientRect.right -=2; 
						clientRect.bottom -=2; 
						Marshal.StructureToPtr(clientRect,msg.LParam,false);
					}
				else if (msg.Msg == 0x000F)
				{
					// After the default painting, the frame is drawn on the whole-window DC: an
					// inner ring in BackColor, then an outer ring with white bottom and right
					// edges and gray top and left edges.
					base.WndProc(ref msg);
                    IntPtr hDC = Win32.User32.GetWindowDC(msg.HWnd);
					using (Graphics g = Graphics.FromHdc(hDC))
					{
						using (Pen p = new Pen(BackColor, 1))
						{
							g.DrawLine(p, 1, Height - 2, Width -2, Height - 2);
							g.DrawLine(p, Width - 2, 1, Width - 2, Height - 2);
							g.DrawLine(p, 1, 1, Width - 2, 1);
							g.DrawLine(p, 1, 1, 1, Height - 2);
						}
						using (Pen p = new Pen(Color.FromArgb(121,121,121), 1))
						{
							g.DrawLine(Pens.White, 0, Height - 1, Width - 1, Height - 1);
							g.DrawLine(Pens.White, Width - 1, 0, Width - 1, Height - 1);
							g.DrawLine(p, 0, 0, Width - 1, 0);
							g.DrawLine(p, 0, 0, 0, Height - 1);
						}

					}
					// The window DC is released after the Graphics is disposed.
					Win32.User32.ReleaseDC( Handle, hDC );
				}
			}
			catch(System.Runtime.InteropServices.ExternalException ex)
			{
				// Interop failures during message handling are written to the console instead of
				// propagating.
				Console.WriteLine (ex.Message); 
			}
		}


		#region Shortcut Receiver
		public Keys LastKey
		{
			get
			{
				return _lastKey;}
			set
			{
				_lastKey = value;}
		}

		public int CaretPosition
		{
			get
			{
				HandleRef tbHandle = new HandleRef(this, this.Handle);
				Win32.User32.SendMessage(tbHandle.Handle, Win32.EditMessages.EM_LINEFROMCHAR, new IntPtr(-1), IntPtr.Zero);
				long selStart, selPos, selEnd;

				// The low 16 bits of the EM_GETSEL result give the selection start. Subtracting
				// the index of the current line's first character, from EM_LINEINDEX, yields a
				// column; e.g. start 25 on a line beginning at 20 gives 5.
				IntPtr retVal = Win32.User32.SendMessage(tbHandle.Handle, Win32.EditMessages.EM_GETSEL, IntPtr.Zero, IntPtr.Zero);
				selStart = retVal.ToInt64();
				selEnd = (selStart & 0xffff);
				retVal = Win32.User32.SendMessage(tbHandle.Handle, Win32.EditMessages.EM_LINEINDEX, new IntPtr(-1), IntPtr.Zero);
				selStart = retVal.ToInt64();
				selPos = selEnd - selStart;

				return (int)selPos;
			}

			set
			{
				HandleRef tbHandle = new HandleRef(this, this.Handle);
				// The setter takes an absolute character index and collapses the selection to it,
				// unlike the getter, which returns a column.
				Win32.User32.SendMessage(tbHandle.Handle, Win32.EditMessages.EM_SETSEL, new IntPtr(value), new IntPtr(value));			
			}
		}
		
		public void ShortCutKeyPressed(char ch)
		{
			if(IsDisposed)
				return;
			// keys which are specified as shortcuts and maintain any ctrl / alt or esc/enter functionality need to be treated as an exception
			int currentPos = SelectionStart;
			// Char 127 removes the selection, then puts the caret where the selection started,
			// read before Text was replaced.
			if(ch == (char)127) 
				if(SelectionLength!=0)
				{
					Text = Text.Remove(SelectionStart , SelectionLength);
					CaretPosition = currentPos;
				}
		}
		#endregion

		#region ITooltip Interface definitions

		public string TooltipText
		{
			get
			{
				return _tooltip;

			}
			set
			{
				_tooltip = value;
				// A nonempty text turns the tooltip on; an empty one leaves ShowTooltip as it was.
				if(value != "")
					_showToolTip = true;
			}
		}
		public IntPtr WindowHandle
		{
			get
			{
				return this.Handle;
			}
		}
		#endregion

		public int AllowedCharacterRangeMin
		{
			get
			{
				return _allowedCharacterRangeMin;
			}
			set
			{
				_allowedCharacterRangeMin = value;
			}
		}
		public int AllowedCharacterRangeMax
		{
			get
			{
				return _allowedCharacterRangeMax;
			}
			set
			{
				_allowedCharacterRangeMax = value;
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			int inputKey = e.KeyChar;
			//if the key is outside the specified range supress it
			e.Handled = inputKey < _allowedCharacterRangeMin || inputKey > _allowedCharacterRangeMax;
			base.OnKeyPress(e);

		}


	}
}
