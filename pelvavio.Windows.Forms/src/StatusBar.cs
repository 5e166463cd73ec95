/*
 * Owner-draws a status bar whose panels are laid out left to right, each as wide as the smaller of
 * its Width and MaxWidth. Progress panels whose Minimum equals Maximum are skipped. OnPaint draws
 * ordinary panels through OnDrawItem and lets progress panels draw themselves, while
 * FindStatusBarPanelButton repeats the same layout to route mouse events to button panels, so both
 * loops must stay in step. A press on the sizing grip hands a bottom-right resize to the parent
 * window, and some messages and resizes are suppressed while the parent form is maximized.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using ImagesCPP;
using pelvavio.Win32;

namespace pelvavio.Windows.Forms
{
	public class StatusBar : System.Windows.Forms.StatusBar
	{
		/// <summary>
		/// Kept locally so the fill in OnPaint uses it; setting it repaints the control.
		/// </summary>
		Color _backgroundColor; 
		public StatusBar() : base()
		{
			Font = FontCollection.Arial11pxFont;
			// User painting with double buffering, so every pixel comes from OnPaint.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			UpdateStyles();
			format = new StringFormat();
			format.Trimming = StringTrimming.EllipsisPath ; // bug with ...(ellipsischaracter)
			format.FormatFlags = StringFormatFlags.NoWrap ;
			format.LineAlignment = StringAlignment.Center;
			BackColor = ColorCollection.BackGround;

		}

		public override Color BackColor
		{
			get{return _backgroundColor;}
			set
			{
				_backgroundColor = value;
				Invalidate();
			}
		}

		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (SolidBrush brush = new SolidBrush(BackColor))
				e.Graphics.FillRectangle(brush, this.ClientRectangle);
			// The grip image is drawn 16 px in from the bottom-right corner, before the panels, so
			// a panel reaching that corner paints over it.
			if (SizingGrip)
				e.Graphics.DrawImage( ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.SizeGripper],this.Width - 16 , this.Height - 16);

			Rectangle rect = new Rectangle(0, 0, 0, this.Height);
			int x = 0;
			foreach (StatusBarPanel pnl in Panels)
			{
				// Skipped progress panels take no width, so later panels shift left.
				if(pnl as StatusBarPanelProgress != null)
				{
					if(((StatusBarPanelProgress)pnl).Maximum == ((StatusBarPanelProgress)pnl).Minimum)
						continue;
				}
				int width = Math.Min(pnl.MaxWidth, pnl.Width);
				rect = new Rectangle(x, rect.Top, width, rect.Height);
				x += width;
				// CurrentWidth records the width actually used, e.g. Width 200 with MaxWidth 150
				// gives 150.
				pnl.CurrentWidth = width;
				// Disabled panels get a lightened fore color.
				StatusBarDrawItemEventArgs sbdievent = new StatusBarDrawItemEventArgs(e.Graphics, Font, rect, Panels.IndexOf(pnl), DrawItemState.None, pnl, (pnl.Enabled ? ForeColor : ControlPaint.Light(ForeColor)), BackColor);
				if(pnl as StatusBarPanelProgress != null)
				{
					((StatusBarPanelProgress)pnl).DrawItem(sbdievent);
				}
				else
				{
					this.OnDrawItem (sbdievent);
				}

			}
                                        
		}


		protected override void OnDrawItem(StatusBarDrawItemEventArgs sbdievent)
		{
			Graphics g = sbdievent.Graphics;	
			g.TextRenderingHint = StaticControl.TextRenderingHint;
			using (SolidBrush brush = new SolidBrush(sbdievent.BackColor))
				g.FillRectangle(brush, sbdievent.Bounds);

			using (SolidBrush brush = new SolidBrush(sbdievent.ForeColor))
			{
				// With an icon, the icon is right-aligned 2 px from the panel edge and centered
				// vertically, and the text area shrinks by the icon width plus 4 px so the text
				// ends before it.
				Rectangle textBounds = sbdievent.Bounds; 
				//icon
				if (sbdievent.Panel.Icon != null)
				{
					using (Bitmap icon = sbdievent.Panel.Icon.ToBitmap())
						g.DrawImage(icon, sbdievent.Bounds.Right - sbdievent.Panel.Icon.Width - 2, sbdievent.Bounds.Top + (sbdievent.Bounds.Height - sbdievent.Panel.Icon.Height)/2);
					textBounds.Width  = textBounds.Width - sbdievent.Panel.Icon.Width - 4;
				}
				// !!! here if we draw string with width 0, then we got exception
				if(sbdievent.Panel.Text!="")
					g.DrawString(sbdievent.Panel.Text, sbdievent.Font, brush, textBounds, format);
			}
			// By default the left and top edges use the dark pen and the right and bottom edges
			// the light one, giving a sunken look; Raised panels swap the pens.
			Pen dark = ColorCollection.PenEmbossDownDark;
			Pen light = ColorCollection.PenEmbossDownLight;
			{
				if (sbdievent.Panel.BorderStyle == StatusBarPanelBorderStyle.Raised)
				{
					Pen tmp = dark;
					dark = light;
					light = tmp;
				}
				g.DrawLine(light, sbdievent.Bounds.Right-1, sbdievent.Bounds.Top, sbdievent.Bounds.Right - 1, sbdievent.Bounds.Bottom);
				g.DrawLine(dark, sbdievent.Bounds.Left+1, sbdievent.Bounds.Top, sbdievent.Bounds.Left + 1, sbdievent.Bounds.Bottom);
				g.DrawLine(dark, sbdievent.Bounds.Left+1, sbdievent.Bounds.Top, sbdievent.Bounds.Right - 1, sbdievent.Bounds.Top);
				g.DrawLine(light, sbdievent.Bounds.Left+1, sbdievent.Bounds.Bottom-1, sbdievent.Bounds.Right - 1, sbdievent.Bounds.Bottom-1);
			}
		}


		/// <summary>
		/// Must match the layout in OnPaint. Returns the button panel under pt, or null when pt
		/// falls on another panel type or past the last panel.
		/// </summary>
		private StatusBarPanelButton FindStatusBarPanelButton(Point pt)
		{
			Rectangle rect = new Rectangle(0, 0, 0 , this.Height);
			int x = 0;
            
			foreach(StatusBarPanel pnl in Panels)
			{
				if(pnl as StatusBarPanelProgress != null)
				{
					if(((StatusBarPanelProgress)pnl).Maximum == ((StatusBarPanelProgress)pnl).Minimum)
						continue;
				}
				int width = Math.Min(pnl.MaxWidth, pnl.Width);
                  
				rect = new Rectangle(x, rect.Top, width, rect.Height);
                  
				if(rect.Contains(pt))
				{
					StatusBarPanelButton butPanel = pnl as StatusBarPanelButton;
					if(butPanel != null)
						return butPanel;
				}
				x = rect.Right;
			}
			return null;

		}
            
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			StatusBarPanelButton butPanel = FindStatusBarPanelButton (new Point( e.X, e.Y));
			if(butPanel != null)
				butPanel.OnMouseDown(this, e);
			else if(e.X > this.Width - SystemInformation.HorizontalScrollBarHeight && e.Y > this.Height - SystemInformation.VerticalScrollBarWidth && SizingGrip)
			{
				// The grip area is the bottom-right corner sized by the system scroll bar
				// dimensions. Releasing capture and sending the parent a non-client button-down
				// with a bottom-right hit test makes the system start resizing the parent.
				pelvavio.Win32.User32.ReleaseCapture();
				pelvavio.Win32.User32.SendMessage(this.Parent.Handle, (int) Win32.WINDOWSMESSAGES.WM_NCLBUTTONDOWN, (IntPtr) (int) Win32.HitTest.HTBOTTOMRIGHT, IntPtr.Zero);
			}

		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			StatusBarPanelButton butPanel = FindStatusBarPanelButton (new Point( e.X, e.Y));
			if(butPanel != null)
				butPanel.OnMouseUp(this, e);
			else
			{
				// A release away from any button clears the pressed state of every button panel.
				foreach(StatusBarPanel pnl in Panels)
				{
					StatusBarPanelButton butPnl = pnl as StatusBarPanelButton;
					if(butPnl != null)
						butPnl.ResetMouseDown();
				}
			}
                                
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			StatusBarPanelButton butPanel = FindStatusBarPanelButton (this.PointToClient(Control.MousePosition));
			if(butPanel != null)
				butPanel.OnMouseEnter(this, e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// Uses the current cursor position rather than e. Away from all buttons, every button
			// panel gets a leave notice; over one, only that panel gets an enter notice.
			StatusBarPanelButton butPanel = FindStatusBarPanelButton (this.PointToClient(Control.MousePosition));
			if(butPanel == null)
			{
				foreach(StatusBarPanel pnl in Panels)
				{
					StatusBarPanelButton butPnl = pnl as StatusBarPanelButton;
					if(butPnl != null)
						butPnl.OnMouseLeave(this, new EventArgs());
				} 
			}
			else
			{
				butPanel.OnMouseEnter(this, new EventArgs());
			}

			// The same grip test as OnMouseDown shows the diagonal resize cursor.
			if(e.X > this.Width - SystemInformation.HorizontalScrollBarHeight && e.Y > this.Height - SystemInformation.VerticalScrollBarWidth && SizingGrip)
				Cursor = Cursors.SizeNWSE;
			else
				Cursor = Cursors.Default;
		}

		protected override void WndProc(ref Message m)
		{
			// Message 0x0050 is answered with zero and not passed to the base procedure.
			if (m.Msg == 0x0050)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			else if (Parent!=null && ((Form)Parent).WindowState == FormWindowState.Maximized && m.Msg == 0x0112)
			{
				// While the parent form is maximized, message 0x0112 with all bits of 0xF000 set
				// in wParam is answered with 1 and dropped. Parent must be a Form here, otherwise
				// the cast throws.
				if( (m.WParam.ToInt64() & 0xF000) == 0xF000)
				{
					m.Result = (IntPtr)1;
					return;
				}
			}
			base.WndProc (ref m);
		}

		protected override void OnResize (EventArgs e)
		{
			// While the parent is maximized, the base resize handling, including the Resize event,
			// is skipped.
			if( Parent != null && ((Form)Parent).WindowState == FormWindowState.Maximized )
				return;
			base.OnResize (e);
		}
		/// <summary>
		/// Shared by every OnDrawItem call: one line, path-style ellipsis, vertically centered.
		/// </summary>
		StringFormat format ;
	}
}
