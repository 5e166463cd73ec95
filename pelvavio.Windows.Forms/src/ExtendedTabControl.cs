/*
 * Owner-draws the tab headers with a flat embossed look. The selected tab gets light top and left
 * edges and a dark right edge, and other tabs get dark lines on all three sides. OnPaint draws
 * every tab itself through OnDrawItem, then frames the page area with a gap in the top line under
 * the selected tab. Mouse moves track the hovered tab index and repaint the old and new tab areas,
 * and leaving the control clears that index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
	public class ExtendedTabControl : TabControl
	{
		public override Color BackColor
		{
			get { return _backcolor; }
			set { _backcolor = value; }
		}
		/// <summary>
		/// Backing field for the BackColor override, so the getter returns this value and not the
		/// base control's.
		/// </summary>
		Color _backcolor = ColorCollection.LightBackGround;

		StringFormat _stringFormat;

		/// <summary>
		/// Index of the tab under the mouse, or -1 for none; OnMouseMove sets it and OnMouseLeave
		/// resets it.
		/// </summary>
		int _hoverItem = -1;

		public ExtendedTabControl()
		{
			// OwnerDrawFixed together with UserPaint routes painting through OnPaint, which draws
			// each tab; the fixed 100x20 item size gives all tabs the same width.
			this.DrawMode = TabDrawMode.OwnerDrawFixed;
			this.SetStyle(ControlStyles.UserPaint, true);
			this.ItemSize = new Size(100, 20);
			_stringFormat = new StringFormat();
			_stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			_stringFormat.LineAlignment = StringAlignment.Center;
			_stringFormat.Alignment = StringAlignment.Center;
			_stringFormat.Trimming = StringTrimming.None;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.Graphics.TextRenderingHint = pelvavio.Windows.Forms.StaticControl.TextRenderingHint;
			Color cBack;
			Color cText;
			if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				cText = Color.Black;
				cBack = ColorCollection.LightBackGround;
			}
			else
			{
				cText = Color.Black;
				cBack = ColorCollection.InactiveBackGround;
			}

			Rectangle r = e.Bounds;
			// Narrows the fill by one pixel on each side so the edge lines land beside it, e.g.
			// bounds X=0, Width=100 fill x 1..98 while the edges sit at x=1 and x=99.
			r = new Rectangle(r.Left + 1, e.Bounds.Top, e.Bounds.Width - 2, e.Bounds.Height);
			// Built with DrawItemState.Default so DrawBackground fills with cBack and not the
			// system highlight used for the Selected state.
			DrawItemEventArgs clearArgs = new DrawItemEventArgs(e.Graphics, e.Font, r, e.Index, DrawItemState.Default, cText, cBack);
			clearArgs.DrawBackground();

			if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				using(Pen lightPen = new Pen(ColorCollection.EmbossUpLight, 1.0f))
				{
					e.Graphics.DrawLine(lightPen,
						e.Bounds.Left + 1, e.Bounds.Top,
						e.Bounds.Right - 1, e.Bounds.Top);
					e.Graphics.DrawLine(lightPen,
						e.Bounds.Left + 1, e.Bounds.Top,
						e.Bounds.Left + 1, e.Bounds.Bottom);
				}
				using(Pen darkPen = new Pen(ColorCollection.EmbossUpDark, 1.0f))
				{
					e.Graphics.DrawLine(darkPen,
						e.Bounds.Right - 1, e.Bounds.Top,
						e.Bounds.Right - 1, e.Bounds.Bottom);
				}
			}
			else
			{
				using(Pen pen = new Pen(ColorCollection.EmbossUpDark, 1.0f))
				{
					e.Graphics.DrawLine(pen,
						e.Bounds.Left + 1, e.Bounds.Top,
						e.Bounds.Right - 1, e.Bounds.Top);
					e.Graphics.DrawLine(pen,
						e.Bounds.Left + 1, e.Bounds.Top,
						e.Bounds.Left + 1, e.Bounds.Bottom);
					e.Graphics.DrawLine(pen,
						e.Bounds.Right - 1, e.Bounds.Top,
						e.Bounds.Right - 1, e.Bounds.Bottom);
				}
			}
			// The text box is shifted 3 px down and widened by 4 px, and the centered format
			// places the label inside it.
			r = new Rectangle(e.Bounds.X, e.Bounds.Y + 3, e.Bounds.Width + 4, e.Bounds.Height);
			using(SolidBrush solid = new SolidBrush(cText))
				e.Graphics.DrawString(this.TabPages[e.Index].Text, e.Font,
					solid, r, _stringFormat);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Region border = new Region(e.ClipRectangle);
			// Lowest tab edge seen so far; the page frame's top line is drawn at this y.
			int bottom = 0;
			for(int i = 0; i < this.TabCount; i++)
			{
				Rectangle tabRect = this.GetTabRect(i);
				border.Exclude(tabRect);
				bottom = Math.Max(tabRect.Bottom, bottom);
				// Each tab is drawn directly with the control's Font, and only SelectedIndex is
				// marked Selected.
				OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font,
				tabRect, i, (this.SelectedIndex == i) ? DrawItemState.Selected : DrawItemState.None));
			}
			border.Dispose();
			// SelectedIndex is -1 when there is no selected tab, and then no frame is drawn.
			if(this.SelectedIndex != -1)
			{
				Rectangle seltab = this.GetTabRect(this.SelectedIndex);

				using(Pen pen = new Pen(ColorCollection.EmbossUpLight, 1.0f))
				{
					// The top line is split around the selected tab's span so that tab appears
					// joined to the page.
					e.Graphics.DrawLine(pen, 0, bottom, seltab.Left, bottom);
					e.Graphics.DrawLine(pen, seltab.Right, bottom, this.Width - 1, bottom);
					e.Graphics.DrawLine(pen, 0, bottom, 0, this.Height - 1);
				}
				using(Pen pen = new Pen(ColorCollection.EmbossUpDark, 1.0f))
				{
					e.Graphics.DrawLine(pen, 0, this.Height - 1, this.Width - 1, this.Height - 1);
					e.Graphics.DrawLine(pen, this.Width - 1, bottom, this.Width - 1, this.Height - 1);
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			for(int i = 0; i < this.TabCount; i++)
			{
				Rectangle r = this.GetTabRect(i);
				if(this.SelectedIndex == i)
				{
					// The selected tab's hit area is enlarged by 2 px on every side before testing
					// the pointer.
					r.Inflate(2, 2);
				}
				if(r.Contains(new Point(e.X, e.Y)))
				{
					if(_hoverItem != i)
					{
						Rectangle oldTabRect;
						if(_hoverItem == -1)
						{
							// With no previous hover this empty rectangle inflates to a 4x4 square
							// at (-2,-2).
							oldTabRect = new Rectangle();
						}
						else
						{
							oldTabRect = this.GetTabRect(_hoverItem);
						}
						Rectangle outer = oldTabRect;
						outer.Inflate(2, 2);
						Region invalidate = new Region(outer);
						_hoverItem = i;
						Rectangle newTabRect;
						if(_hoverItem == -1)
						{
							newTabRect = new Rectangle();
						}
						else
						{
							newTabRect = this.GetTabRect(_hoverItem);
						}
						outer = newTabRect;
						outer.Inflate(2, 2);
						invalidate.Union(outer);
						// Invalidates the old and new tab areas, each inflated by 2 px, and Update
						// repaints them at once.
						this.Invalidate(invalidate);
						invalidate.Dispose();
						this.Update();
					}
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// No hovered tab means there is nothing to repaint.
			if(_hoverItem == -1) return;

			Rectangle oldTabRect = this.GetTabRect(_hoverItem);
			oldTabRect.Inflate(2, 2);
			_hoverItem = -1;
			this.Invalidate(oldTabRect);
			this.Update();
		}
	}
}
