/*
 * Extends the WinForms masked text box with a fixed single border that is redrawn in two tones
 * after the base class handles message 0xf. It also shows an optional tooltip on mouse enter and
 * reads or sets the caret through edit-control messages. ShortCutKeyPressed uses CaretPosition to
 * put the caret back after it deletes a selection itself for 0x7F.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using pelvavio.Win32;

namespace pelvavio.Windows.Forms
{
	public class MaskedTextBox : System.Windows.Forms.MaskedTextBox, IShortCutReceiver, ITooltip
	{
		protected Keys _lastKey;
		private bool _showToolTip = false;
		private string _tooltip = "";
		
		protected bool _doNotFireControlHelperEvents = true;
		protected bool _dontPlaySound = true;

		public MaskedTextBox()
        {	
        	this.BackColor = ColorCollection.TextboxBackGround;
        	this.BorderStyle = BorderStyle.FixedSingle;
        }
        
        public bool ShowTooltip
        {
        	get
        	{
        		return this._showToolTip;
        	}
        	set
        	{
        		this._showToolTip = value;
        	}
        }
        
		/// <summary>
		/// Assignments are ignored when the operating system version is exactly 5.0; on any other
		/// version the base font is set.
		/// </summary>
		public override System.Drawing.Font Font
        {
            set
            {
                System.Version  v = System.Environment.OSVersion.Version;
                if(v.Major != 5 || v.Minor != 0)
                    base.Font = value;
            }
            get
            {
                return base.Font;
            }
        }
        
        /// <summary>
        /// Refreshes on enter and leave; the tooltip is registered on enter only when ShowTooltip
        /// or a non-empty TooltipText has turned it on.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
	    {
	        base.OnMouseEnter(e);
	        this.Refresh();
	        if (this._showToolTip)
	        {
	        	Tooltip.setTooltip(this);
	        }
	    }
	    
	    protected override void OnMouseLeave(EventArgs e)
	    {
	        base.OnMouseLeave(e);
	        this.Refresh();
	    }
	    
		/// <summary>
		/// After the base class handles message 0xf, draws white bottom and right edges and gray
		/// top and left edges on the whole window's device context. An ExternalException from this
		/// is written to the console instead of propagating.
		/// </summary>
		protected override void WndProc( ref System.Windows.Forms.Message msg)
		{	
			try
			{
		    	base.WndProc(ref msg);
		    	if (msg.Msg == 0xf)
		    	{
		    		IntPtr hdc = User32.GetWindowDC(msg.HWnd);
		    		using (Graphics g = Graphics.FromHdc(hdc))  //draw border
			    	{
				    	using (Pen grayPen = new Pen(Color.FromArgb(121, 121, 121), 1f)) 
						{
			    			g.DrawLine(Pens.White, 0, this.Height - 1, this.Width - 1, this.Height - 1);
				      		g.DrawLine(Pens.White, this.Width - 1, 0, this.Width - 1, this.Height - 1);
				      		g.DrawLine(grayPen, 0, 0, this.Width - 1, 0);
							g.DrawLine(grayPen, 0, 0, 0, this.Height - 1);
	    				}
		    		}
            		User32.ReleaseDC(this.Handle, hdc);
		    	}
			}
			catch (System.Runtime.InteropServices.ExternalException e)
			{
				Console.WriteLine(e.Message);
			}
		}

		
		#region IShortCutReceiver
		
		public Keys LastKey
		{
			get {return this._lastKey;}
			set {this._lastKey = value;}
		}
		
		//Grab position of the cursor within the current line
        public int CaretPosition
        {
            get
            {
                //Query the line of the caret
                User32.SendMessage(this.Handle, EditMessages.EM_LINEFROMCHAR, new IntPtr(-1), IntPtr.Zero);

                //Get position
                IntPtr selection = User32.SendMessage(this.Handle, EditMessages.EM_GETSEL, IntPtr.Zero, IntPtr.Zero);
                int start = (int)selection.ToInt64();
                // EM_GETSEL puts the selection start in the low 16 bits. Subtracting the index of
                // the first character on the caret's line gives a column: start 12 on a line
                // beginning at 10 gives 2.
                int selectStart = start & 0xffff;
                int lineIndex = (int)User32.SendMessage(this.Handle, EditMessages.EM_LINEINDEX, new IntPtr(-1), IntPtr.Zero).ToInt64();
                int trueStart = selectStart - lineIndex;

                return trueStart;
            }
            // Takes a character index and sends it as both ends of EM_SETSEL, which leaves an
            // empty selection with the caret there.
            set
            {
            	HandleRef h = new HandleRef(this, this.Handle);
                IntPtr position = new IntPtr(value);
                User32.SendMessage (h.Handle, EditMessages.EM_SETSEL, position, position);
            }
        }

		public void ShortCutKeyPressed(char ch)
		{
			if (this.IsDisposed) return;
			//fix mask selection being screwed up by ctrl+backspace
      		int caretPos = this.CaretPosition;  //store position here because selection does not carry to deselection cycles
      		// 0x7F comes from Ctrl+Backspace; the caret is restored after Text is replaced,
      		// because replacing Text resets it. Text leaves out the unfilled positions at the end
      		// of the mask, which the selection may still cover.
      		if (ch == (char)0x7F && this.SelectionLength != 0)  //pass control+delete
      		{
      			// For example, Text abcdef with SelectionStart 4 and SelectionLength 5 removes
      			// only 2 characters, leaving abcd.
      			int start = Math.Min(this.SelectionStart, this.Text.Length);
      			this.Text = this.Text.Remove(start, Math.Min(this.SelectionLength, this.Text.Length - start));
      			this.CaretPosition = caretPos;
      		}
		}
		#endregion
		
		#region ITooltip implementation
        public string TooltipText
        {
        	get {return this._tooltip;}
        	// A non-empty value turns the tooltip on, but an empty one doesn't turn it off; null
        	// counts as non-empty.
        	set 
        	{
        		this._tooltip = value;
        		if (value != "") {this._showToolTip = true;}
        	}
        }

		public IntPtr WindowHandle
		{
			get {return this.Handle;}
		}
		#endregion
		
	}
}
