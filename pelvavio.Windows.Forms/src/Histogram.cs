/*
 * Draws an image histogram from cached 256-by-128 bitmaps stretched over the control: one combined
 * RGB image, one colour channel, or a luminance curve coloured per bin. setHistogram,
 * setVisibleColorChannel and setHistogramBackColor rebuild those bitmaps and repaint, while
 * OnPaint only picks, scales and tints them. Dragging with the left mouse button selects a range
 * stored as fractions of the width and raises RangeChangeEvent, unless shadow or highlight bands
 * are shown. The selected range and the shadow and highlight bands are painted by copying the
 * matching slice of an inverted copy of the current channel image over a dark gray fill. The mix
 * bitmap is swapped under _lock so painting doesn't draw it while it is being replaced.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using pelvavio.Windows.Forms.Util;
using pelvavio.Base;

namespace pelvavio.Windows.Forms
{
	
	public class Histogram : System.Windows.Forms.Control
	{
		/// <summary>
		/// Size of the bitmaps built by the create methods: one column per bin, with bars scaled to
		/// 128 pixels.
		/// </summary>
		private const int _histogramHeight = 128;
  	    private const int _histogramWidth = 256;
        /// <summary>
        /// Backing delegate for RangeChangeEvent, changed only through the compare-exchange loops
        /// in the event accessors.
        /// </summary>
        private RangeChangeHandler _rangeChangeHandler;
		
		/// <summary>
		/// Its arrays stay null until setHistogram runs, and the image builders read them without a
		/// null check.
		/// </summary>
		private HistogramStruct _histogramValue;
		/// <summary>
		/// Shadow and highlight band bounds, as fractions of the width; Lights sets all four, and
		/// ShowShadows and ShowHightlights set two each.
		/// </summary>
		private double _shadowsStart = 0;
  		private double _shadowsEnd = 0;
		private double _hilightsStart = 1;
		private double _hilightsEnd = 1;
  		/// <summary>
  		/// Chooses which bitmaps OnPaint draws, and whether the create methods build the RGB and
  		/// mix images or the coloured luminance curve.
  		/// </summary>
  		private ColorChannels _showingChannel = ColorChannels.all;
  		/// <summary>
  		/// Selected range as fractions of the control width; start can exceed end after a leftward
  		/// drag, and a click that clears the range leaves both at -1.
  		/// </summary>
  		private bool _showrange;
		private double _rangeStart;
  		private double _rangeEnd;
  		private bool _showHilights;
  		private bool _showShadows;
  		
  		/// <summary>
  		/// Shared by drawAllChannels and the swap in createHistogramMixImage.
  		/// </summary>
  		private Object _lock = new Object();
  		
  		private Color _histogramBackColor = Color.Black;
  		private Bitmap _histogramMix = null;
		private Bitmap _histogramLuminance = null;
  		private Bitmap _histogramRed = null;
  		private Bitmap _histogramGreen = null;
  		private Bitmap _histogramBlue = null;
  		/// <summary>
  		/// Inverted copies used only as the tint source for range and band highlighting; luminance
  		/// mode has none, so nothing is tinted there.
  		/// </summary>
  		private Bitmap _histogramMixInvert = null;
  		private Bitmap _histogramRedInvert = null;
  		private Bitmap _histogramGreenInvert = null;
  		private Bitmap _histogramBlueInvert = null;
  		
  		/// <summary>
  		/// Press point plus a sticky moved flag; together they tell a plain click from a drag.
  		/// </summary>
  		private Point _mouseDownPt = System.Drawing.Point.Empty;
  		private bool _mouseMoved = false;
		/// <summary>
		/// Destination for single-channel images: the client area inset by one pixel on each side,
		/// recomputed in OnSizeChanged.
		/// </summary>
		private System.Drawing.Rectangle _singleChannelHistogramSize;
  		private SolidBrush _brushDarkGray = new SolidBrush(Color.FromArgb(80, 80, 80));
  		


		public Histogram()
		{
			// One-pixel placeholder until createHistogramMixImage builds the real mix image.
			_histogramMix = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer, true);
			// Gray of 128 on each channel, reusing the height constant as the value.
			this.BackColor = System.Drawing.Color.FromArgb(_histogramHeight, _histogramHeight, _histogramHeight);
			this._singleChannelHistogramSize = new Rectangle(1, 1, Width - 2, Height - 2);
		}
		
		/// <summary>
		/// Receives the range ends as fractions in drag order, so start may be greater than end;
		/// both are -1 after a click that cleared the range.
		/// </summary>
		public delegate void RangeChangeHandler(object sender, double start, double end);
  		public event RangeChangeHandler RangeChangeEvent
  		{
       		// Combines with the current list and publishes it with CompareExchange; if another
       		// thread changed the field in the meantime, it retries with the value that call
       		// returned.
       		add
           	{
       			RangeChangeHandler handler = _rangeChangeHandler;
      			RangeChangeHandler temp;
      			do
      			{
         			temp = handler;
         			RangeChangeHandler newvalue = (RangeChangeHandler)System.Delegate.Combine(temp, value);
         			handler = System.Threading.Interlocked.CompareExchange(ref _rangeChangeHandler, newvalue, temp);
      			}
      			while (handler != temp);
            }  
            // Same retry loop as add, using Delegate.Remove; removing a handler that isn't
            // subscribed leaves the list as it was.
            remove
           	{
       			RangeChangeHandler handler = _rangeChangeHandler;
      			RangeChangeHandler temp;
      			do
      			{
         			temp = handler;
         			RangeChangeHandler newvalue = (RangeChangeHandler)System.Delegate.Remove(temp, value);
         			handler = System.Threading.Interlocked.CompareExchange(ref _rangeChangeHandler, newvalue, temp);
      			}
      			while (handler != temp);
		    }
  		}
  		
  		/// <summary>
  		/// Takes shadows start, shadows end, highlights start and highlights end in that order.
  		/// Arrays of any other length are ignored, and null throws on Length. It sets only the
  		/// bounds, not whether the bands are shown.
  		/// </summary>
  		public double[] Lights
  		{
  			set
  			{
  				if (value.Length == 4)
  				{
  					_shadowsStart = value[0];
  					_shadowsEnd = value[1];
  					_hilightsStart = value[2];
  					_hilightsEnd = value[3];
  					this.Invalidate();
  				}
  			}
  		}
		
		/// <summary>
		/// Turns on the shadow band and blocks mouse range selection; OnPaint draws the band only
		/// while no range is selected.
		/// </summary>
		public void ShowShadows(double value1, double value2)
		{
			_showShadows = true;
			_shadowsStart = value1;
			_shadowsEnd = value2;
			
			this.Refresh();
		}
		
		/// <summary>
		/// The stored bounds are kept for later calls.
		/// </summary>
		public void Hideshadows()
		{
			_showShadows = false;
			this.Refresh();
		}
		
		/// <summary>
		/// Like ShowShadows for the highlight band, except that an exception from Refresh is
		/// swallowed.
		/// </summary>
		public void ShowHightlights(double value1, double value2)
		{
			_showHilights = true;
			_hilightsStart = value1;
			_hilightsEnd = value2;
			try
			{
				this.Refresh();
			}
			catch
			{}
		}
    
    	public void HideHightLights()
    	{
    		_showHilights = false;
    		this.Refresh();
    	}
  
		/// <summary>
		/// Showing turns off only for (0, 0). For example, (0.3, 0.3) still shows a one-pixel band,
		/// while (0, 0) hides the range and keeps the previous bounds. No RangeChangeEvent is
		/// raised.
		/// </summary>
		public void HighlightRange(double start, double end)
		{
			_showrange = start != end || start != 0;
			if (_showrange)
			{
				_rangeStart = start; 
				_rangeEnd = end;
			}
			
			this.Refresh();
		}
		
		/// <summary>
		/// Normalizes the data through HistogramHelper, rebuilds the bitmaps for the current
		/// channel and repaints.
		/// </summary>
		public void setHistogram(HistogramStruct histo)
		{
			_histogramValue = HistogramHelper.normalizeHistogram(histo);
			// In Luminance mode the mix image is not rebuilt here; setVisibleColorChannel builds
			// the images of the channel it switches to.
			if (_showingChannel != ColorChannels.luminance)
			{
				createHistogramMixImage();
			}
			createHistogramImages();
			this.Refresh();
		}
		
		/// <summary>
		/// Zeroes and hides the range without raising RangeChangeEvent.
		/// </summary>
		public void ClearRange()
		{
			_rangeStart = _rangeEnd = 0;
			_showrange = false;
			this.Refresh();
		}
  		
  		/// <summary>
  		/// Images are rebuilt because luminance mode draws a coloured curve on white, while the
  		/// other modes need the RGB and mix images.
  		/// </summary>
  		public void setVisibleColorChannel(ColorChannels showingChannel)
  		{
  			_showingChannel = showingChannel;
  			if (_showingChannel != ColorChannels.luminance)
			{
  			    createHistogramMixImage();
			}
    		createHistogramImages();
  			this.Refresh();
  		}
  		
  		/// <summary>
  		/// Applied by rebuilding the images; luminance mode fills with white instead.
  		/// </summary>
  		public void setHistogramBackColor(Color backColor)
  		{
  			_histogramBackColor = backColor;
  			
  			if (_showingChannel != ColorChannels.luminance)
			{
  			    createHistogramMixImage();
			}
    		createHistogramImages();
   			this.Refresh();
  		}
		
		/* override */ 
		protected override Size DefaultSize 
		{ 
			get 
			{ 
				return new Size(115, 115);
			}
		}
		
		/// <summary>
		/// Starts a selection at the pressed X as a fraction of Width. For example, X 30 on a
		/// 120-wide control gives 0.25 for both ends. It is ignored while a band is shown.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && !_showShadows && !_showHilights)
			{
				this._mouseMoved = false;
				this._mouseDownPt = e.Location;
				this._showrange = true;
				this._rangeStart = (double)e.X/this.Width;
				this._rangeEnd = this._rangeStart;
				
				this.Refresh();
			}
		}
		
		/// <summary>
		/// The drag counts as moved once the pointer leaves the press point, even if it comes back.
		/// From then on, every move updates the end, repaints and raises RangeChangeEvent.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left && !_showShadows && !_showHilights)
			{
				this._mouseMoved = (this._mouseDownPt != e.Location) || this._mouseMoved;
				updateRangeEnd(e.X);
				
				this.Refresh();
				
				if (this._mouseMoved)
				{
					this.OnRangeChangeEvent();
				}
			}
		}

		/// <summary>
		/// A release at the press point with no movement clears the range to -1. The event is
		/// raised either way, so listeners get (-1, -1) for a plain click.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left && !_showShadows && !_showHilights)
			{
				updateRangeEnd(e.X);
				
				if (!this._mouseMoved && this._rangeEnd == this._rangeStart)
				{
					this._rangeStart = -1;
					this._rangeEnd = -1;
					this._showrange = false;
				}
				
				this.Refresh();
				this.OnRangeChangeEvent();
			}
		}
		
		/// <summary>
		/// Clamps the end to the control. With Width 200, x -5 gives 0, x 250 gives 1 and x 50
		/// gives 0.25; the start is never clamped here.
		/// </summary>
		private void updateRangeEnd(int x)
		{
			if (x > Width)
			{
				_rangeEnd = 1;
			}
			else if (x < 0)
			{
				_rangeEnd = 0;
			}
			else
			{
				_rangeEnd = (double)x/this.Width;
			}
		}
	
		
		/// <summary>
		/// Passes the stored fractions unsorted; only OnPaint orders them, and only for drawing.
		/// </summary>
		protected virtual void OnRangeChangeEvent()
		{
			if (_rangeChangeHandler != null)
			{
				_rangeChangeHandler(this, this._rangeStart, this._rangeEnd);
			}
		}
		
		/// <summary>
		/// Message 0x0050 gets a zero result and isn't passed to the base class; every other
		/// message goes through normally.
		/// </summary>
		protected override void WndProc(ref Message m )
		{
			if (m.Msg == 0x0050)
			{
				m.Result = System.IntPtr.Zero;
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnSizeChanged(EventArgs e) 
		{
			base.OnSizeChanged(e);
			this._singleChannelHistogramSize = new Rectangle(1, 1, Width - 2, Height - 2);
		}
		
		/// <summary>
		/// Draws the base image for the channel. It then paints either the selected range or the
		/// shadow and highlight bands from the inverted image over a dark gray fill, and finally
		/// the border.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
    		Bitmap histoToDraw = null;
    		switch (this._showingChannel)
    		{
      			case ColorChannels.all:
      				histoToDraw = _histogramMixInvert;
    				drawAllChannels(g);
    				break;
    			case ColorChannels.red:
    				histoToDraw = _histogramRedInvert;
    				drawSingleChannel(g, _histogramRed);
    				break;
    			case ColorChannels.green:
    				histoToDraw = _histogramGreenInvert;
    				drawSingleChannel(g, _histogramGreen);
    				break;
    			case ColorChannels.blue:
    				histoToDraw =  _histogramBlueInvert;
    				drawSingleChannel(g, _histogramBlue);
    				break;
    			case ColorChannels.luminance:
    				drawSingleChannel(g, _histogramLuminance);
    				break;
			}
  
    		if (histoToDraw != null) //draw tint
    		{
      			// Inner area inside the one-pixel border.
      			int width = this.Width - 2;
      			int height = this.Height - 2;
      
      			if (_showrange) //Histogram range
      			{
        			// The source slice is measured on the 256-wide bitmap and the destination on
        			// the inner area, shifted by one for the border. Example: range 0.5 to 0.25
        			// with Width 102 gives source x 64, width 64, and destination x 26, width 25.
        			// Math.Max keeps a zero-length range one pixel wide.
        			double start = Math.Min(_rangeStart, _rangeEnd);
        			double end = Math.Max(_rangeStart, _rangeEnd);
        			int histoStart = (int) Math.Floor(start * histoToDraw.Width);
        			int histoEnd = (int) Math.Floor(end * histoToDraw.Width);
        			Rectangle histoRectHighlight = new Rectangle(histoStart, 0, histoEnd - histoStart, histoToDraw.Height);
        			int drawingStart = (int) Math.Floor(start * width);
        			int drawingEnd = (int) Math.Floor(end * width);
        			Rectangle drawingRectHighlight = new Rectangle(drawingStart + 1, 1, Math.Max(1, drawingEnd - drawingStart), height);
        			g.FillRectangle(this._brushDarkGray, drawingRectHighlight);
        			g.DrawImage(histoToDraw, drawingRectHighlight, histoRectHighlight, GraphicsUnit.Pixel);
      			}
      			else
      			{
        			if (this._showShadows)
        			{
          				// Tints two pieces, from the left edge to the band start and then the band
          				// itself; destination edges are rounded while source edges are floored.
          				int histoStart = (int)Math.Floor(this._shadowsStart * histoToDraw.Width);
          				int histoEnd = (int)Math.Floor(this._shadowsEnd * histoToDraw.Width);
          				int drawingStart = (int)Math.Round(this._shadowsStart * width);
          				int drawingEnd = (int)Math.Round(this._shadowsEnd * width);
          				Rectangle rectHistoTintImage = new Rectangle(0, 0, histoStart, histoToDraw.Height); 
          				Rectangle rectImageSize = new Rectangle(1, 1, drawingStart, height);
          				g.FillRectangle(this._brushDarkGray, rectImageSize);
          				g.DrawImage(histoToDraw, rectImageSize, rectHistoTintImage, GraphicsUnit.Pixel);
          				rectHistoTintImage = new Rectangle(histoStart, 0, histoEnd - histoStart, histoToDraw.Height); 
          				rectImageSize = new Rectangle(drawingStart + 1, 1, drawingEnd - drawingStart, height);
          				g.FillRectangle(this._brushDarkGray, rectImageSize);
          				g.DrawImage(histoToDraw, rectImageSize, rectHistoTintImage, GraphicsUnit.Pixel);
        			}
        			if (this._showHilights)
        			{
          				// Tints the band and everything right of it; destinations here are scaled
          				// by the full Width and Height.
          				int histoStart = (int)Math.Floor(this._hilightsStart * histoToDraw.Width);
          				int histoEnd = (int)Math.Floor(this._hilightsEnd * histoToDraw.Width);
          				int drawingStart = (int)Math.Round(this._hilightsStart * this.Width);
          				int drawingEnd = (int)Math.Round(this._hilightsEnd * this.Width);
          				Rectangle rectHistoTintImage = new Rectangle(histoStart, 0, histoEnd - histoStart, histoToDraw.Height); 
          				Rectangle rectImageSize = new Rectangle(drawingStart + 1, 1, drawingEnd - drawingStart, this.Height);
          				g.FillRectangle(this._brushDarkGray, rectImageSize);
          				g.DrawImage(histoToDraw, rectImageSize, rectHistoTintImage, GraphicsUnit.Pixel);
          				rectHistoTintImage = new Rectangle(histoEnd, 0, histoToDraw.Width - histoEnd, histoToDraw.Height); 
          				rectImageSize = new Rectangle(drawingEnd + 1, 1, this.Width - drawingEnd, this.Height);
          				g.FillRectangle(this._brushDarkGray, rectImageSize);
          				g.DrawImage(histoToDraw, rectImageSize, rectHistoTintImage, GraphicsUnit.Pixel);
        			}
      			}
    		}
    
			// Draw border
			using (Pen lightPen = new Pen(Color.FromArgb(255, 255, 255), 1f)) 
			{
				using (Pen darkPen = new Pen(Color.FromArgb(0, 0, 0), 1f)) 
				{
			      	int endX = this.Width - 1;
			      	int endY = this.Height - 1;
			      	
			      	// White bottom and right edges and black top and left edges, drawn last so the
			      	// tints don't cover them.
			      	g.DrawLine(lightPen,  0, endY, endX, endY);
			      	g.DrawLine(lightPen,  endX, 0, endX, endY);
			      	g.DrawLine(darkPen, 0, 0, endX, 0);
			      	g.DrawLine(darkPen, 0, 0, 0, endY);
				}
			}
		}
  
		/// <summary>
		/// Holding _lock keeps createHistogramMixImage from disposing the mix bitmap during the
		/// draw; any drawing exception is swallowed.
		/// </summary>
		private void drawAllChannels(Graphics g)
		{
			try
			{
				lock (this._lock)
				{
					if (this._histogramMix != null)
					{
						g.DrawImage(this._histogramMix, 1, 1, this.Width - 2, this.Height - 2);
					}
				}
			}
			catch {}
		}
  
  		/// <summary>
  		/// Skips images not built yet and stretches the rest into the inset area.
  		/// </summary>
  		private void drawSingleChannel(Graphics g, Bitmap histogram)
  		{
  			if (histogram == null) return;
  			g.DrawImage(histogram, _singleChannelHistogramSize);
		}
  
		/// <summary>
		/// Rebuilds the RGB channel images outside luminance mode and the luminance bitmap every
		/// time. The curve is drawn only when all four arrays exist; otherwise the new bitmap stays
		/// unfilled.
		/// </summary>
		private void createHistogramImages()
  		{
  			Color backColor = this._histogramBackColor;
  			if (_showingChannel != ColorChannels.luminance)
			{
  				createHistogramRGBImages();
			}
  			else
  			{
	  			// Luminance mode draws on white and keeps the configured back colour for the others.
	  			backColor = Color.White;
			}
			
			if (_histogramLuminance != null) {_histogramLuminance.Dispose();}
			_histogramLuminance = new Bitmap(_histogramWidth, _histogramHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
  			
  			if (_histogramValue.valueArray_0 != null && _histogramValue.valueArray_1 != null 
  			    && _histogramValue.valueArray_2 != null && _histogramValue.valueArray_3 != null)
  			{
  				Graphics lumGraphics = Graphics.FromImage(_histogramLuminance);
			    using (SolidBrush brush = new SolidBrush(backColor))
			    {
			        lumGraphics.FillRectangle(brush, 
	                                  new Rectangle(new Point(0, 0), 
	                                                this._histogramLuminance.Size));
			    }
			    
			    // Outside luminance mode every column uses this white pen. In luminance mode the
			    // pen takes each bin's colour from the three channel arrays scaled to 0..255,
			    // changing only when the colour differs. Color.FromArgb throws outside 0..255, so
			    // bin values must stay within 0..1.
			    Color lastColor = Color.FromArgb(255, 255, 255);
			    Pen pen = new Pen(lastColor, 1f);
			    for (int i = 0; i < _histogramWidth; i++)
			    {
			    	// Column i reads bin i, since the bitmap has one column per bin.
			    	int histoIndex = i * _histogramWidth / _histogramWidth;
			    	if (_showingChannel == ColorChannels.luminance) 
			    	{
			    		int r = (int)(_histogramValue.valueArray_1[histoIndex]*255);
			    		int g = (int)(_histogramValue.valueArray_2[histoIndex]*255);
			    		int b = (int)(_histogramValue.valueArray_3[histoIndex]*255);
			    		if (lastColor.R != r || lastColor.G != g || lastColor.B != b)
			    		{
			    			lastColor = Color.FromArgb(r, g, b); 
			    			pen.Color = lastColor;
			    		}
			    	}
			    	// For example, a value of 0.5 gives 64, so the line runs from row 128 up to
			    	// row 64.
			    	int value = (int)Math.Round(_histogramValue.valueArray_0[histoIndex]*_histogramHeight);
			        lumGraphics.DrawLine(pen, i, _histogramHeight, i, _histogramHeight - value);
			    }
			    pen.Dispose();
			    lumGraphics.Dispose();
  			}

		    // Black becomes transparent outside luminance mode; the white luminance background
		    // stays opaque.
		    if (_showingChannel != ColorChannels.luminance)
			{
			    _histogramLuminance.MakeTransparent(Color.Black);
			}
		}
  
  		
  		
  		/// <summary>
  		/// Recreates the red, green and blue bar images and their inverted tint copies, disposing
  		/// the old ones first. If any array is null, the images keep their initial content before
  		/// being made transparent and inverted.
  		/// </summary>
  		private void createHistogramRGBImages()
  		{
  			Color backColor = this._histogramBackColor;
			if (_histogramRed != null) {_histogramRed.Dispose();}
			if (_histogramGreen != null) {_histogramGreen.Dispose();}
			if (_histogramBlue != null) {_histogramBlue.Dispose();}
			_histogramRed = new Bitmap(_histogramWidth, _histogramHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			_histogramGreen = new Bitmap(_histogramWidth, _histogramHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			_histogramBlue = new Bitmap(_histogramWidth, _histogramHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			
			if (_histogramValue.valueArray_1 != null 
			    && _histogramValue.valueArray_2 != null && _histogramValue.valueArray_3 != null)
			{
				Graphics redGraphics = Graphics.FromImage(_histogramRed);
		    	Graphics greenGraphics = Graphics.FromImage(_histogramGreen);
		    	Graphics blueGraphics = Graphics.FromImage(_histogramBlue);
		    	redGraphics.SmoothingMode = SmoothingMode.None;
			    greenGraphics.SmoothingMode = SmoothingMode.None;
			    blueGraphics.SmoothingMode = SmoothingMode.None;
			    using (SolidBrush brush = new SolidBrush(backColor))
			    {
			      redGraphics.FillRectangle(brush, 
			                                new Rectangle(new Point(0, 0), 
			                                              this._histogramRed.Size));
			      greenGraphics.FillRectangle(brush, 
			                                  new Rectangle(new Point(0, 0), 
			                                                this._histogramGreen.Size));
			      blueGraphics.FillRectangle(brush, 
			                                 new Rectangle(new Point(0, 0), 
			                                               this._histogramBlue.Size));
			    }
				using (Pen redPen = new Pen(Color.FromArgb(255, 0, 0), 1f)) 
				{
					using (Pen greenPen = new Pen(Color.FromArgb(0, 255, 0), 1f)) 
					{
						using (Pen bluePen = new Pen(Color.FromArgb(0, 0, 255), 1f)) 
						{
						    for (int i = 0; i < _histogramWidth; i++)
						    {
						    	int histoIndex = i * _histogramWidth / _histogramWidth;
						        // Top row of each bar. For example, value 0.25 gives 128 - 32 =
						        // 96, so the line covers rows 96 to 128.
						        int redValue = (int)Math.Round(_histogramHeight - (_histogramValue.valueArray_1[histoIndex]*_histogramHeight));
						        int greenValue = (int)Math.Round(_histogramHeight - (_histogramValue.valueArray_2[histoIndex]*_histogramHeight));
						        int blueValue = (int)Math.Round(_histogramHeight - (_histogramValue.valueArray_3[histoIndex]*_histogramHeight));
						      
						        redGraphics.DrawLine(redPen, i, _histogramHeight, i, redValue);
						        greenGraphics.DrawLine(greenPen, i, _histogramHeight, i, greenValue);
						        blueGraphics.DrawLine(bluePen, i, _histogramHeight, i, blueValue);
						    }
						}
					}
				}
		    	redGraphics.Dispose();
		    	greenGraphics.Dispose();
		    	blueGraphics.Dispose();
			}

		    // Black pixels become transparent, so with a black back colour only the bars stay
		    // opaque.
		    _histogramRed.MakeTransparent(Color.Black);
		    _histogramGreen.MakeTransparent(Color.Black);
		    _histogramBlue.MakeTransparent(Color.Black);
		    if (_histogramRedInvert != null) {_histogramRedInvert.Dispose();}
		    if (_histogramGreenInvert != null) {_histogramGreenInvert.Dispose();}
		    if (_histogramBlueInvert != null) {_histogramBlueInvert.Dispose();}
		    // Clones are passed because InvertBmp changes the bitmap it receives.
		    _histogramRedInvert = InvertBmp((Bitmap)_histogramRed.Clone());
		    _histogramGreenInvert = InvertBmp((Bitmap)_histogramGreen.Clone());
		    _histogramBlueInvert = InvertBmp((Bitmap)_histogramBlue.Clone());
		}
		
		
		/// <summary>
		/// Writes all three channels into one bitmap: a pixel gets full red, green or blue inside
		/// that channel's bar, so overlaps add up, for example red and green make yellow. The image
		/// is built in a temporary bitmap and only swapped in under _lock.
		/// </summary>
		private unsafe void createHistogramMixImage()
		{
			int height = _histogramHeight;
		    Bitmap histogramMixTemp = new Bitmap(_histogramWidth, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
		    double[] r = _histogramValue.valueArray_1;
		    double[] g = _histogramValue.valueArray_2;
		    double[] b = _histogramValue.valueArray_3;
		    
		    if (r != null && g != null && b != null)
		    {
			    // Direct pixel access: each 24bpp pixel is 3 bytes in blue, green, red order, and
			    // rows are Stride bytes apart.
			    BitmapData bitmapDataMix = histogramMixTemp.LockBits(new Rectangle(0, 0, _histogramWidth, height), ImageLockMode.ReadWrite, histogramMixTemp.PixelFormat);
			    for (int i = 0; i < _histogramWidth; i++)
			    {
			        int histoIndex = i * _histogramWidth / _histogramWidth;
			        // Row above which the bar stops. For example, value 0.5 gives 64, so rows 65
			        // to 127 get that channel.
			        double rf = (1 - r[histoIndex]) * height;
			        double gf = (1 - g[histoIndex]) * height;
			        double bf = (1 - b[histoIndex]) * height;
			        for (int j = 0; j < height; j++)
			        {
			            int drawR = (rf < j) ? 255 : 0;
			            int drawG = (gf < j) ? 255 : 0;
			            int drawB = (bf < j) ? 255 : 0;
			            
			            // Pixels outside every bar are left unwritten.
			            if (drawR != 0 || drawG != 0 || drawB != 0)
			            {
			                byte* pointer = (byte*)(bitmapDataMix.Scan0 + i * 3 + j * bitmapDataMix.Stride);
			                pointer[0] = (byte)drawB;
			                pointer[1] = (byte)drawG;
			                pointer[2] = (byte)drawR;
			            }
			        }
			    }
			    histogramMixTemp.UnlockBits(bitmapDataMix);
		    }
		    
		    histogramMixTemp.MakeTransparent(Color.Black);
		    lock (this._lock)
		    {
			    if (_histogramMix != null) {_histogramMix.Dispose();}
			    _histogramMix = histogramMixTemp;
		    }
		    // The inverted copy is replaced outside the lock, because only _histogramMix is drawn
		    // under it.
		    if (_histogramMixInvert != null) {_histogramMixInvert.Dispose();}
		    _histogramMixInvert = InvertBmp((Bitmap)_histogramMix.Clone());
		}
		
    	/// <summary>
    	/// Inverts the given bitmap in place and returns that same object. Bytes past Width*3 in a
    	/// row are stride padding and are skipped: a 1-pixel-wide bitmap has 3 data bytes in a
    	/// 4-byte row, so nOffset is 1, while 256-wide images have none. Colours that were black
    	/// before inversion turn white, and MakeTransparent then clears them.
    	/// </summary>
    	public unsafe Bitmap InvertBmp(Bitmap bmp)
    	{
        	BitmapData data = bmp.LockBits(new Rectangle(0 ,0 , bmp.Width, bmp.Height), ImageLockMode.ReadWrite,  System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        	int nOffset = data.Stride - bmp.Width*3;
        	byte* pByte = (byte*)data.Scan0;
        	int stride = bmp.Width * 3;
        	for(int y=0; y < bmp.Height; ++y)
        	{
            	for(int x=0; x < stride; x += 3)
            	{
                	pByte[0] = (byte)(255 - pByte[0]);
                	pByte[1] = (byte)(255 - pByte[1]);
                	pByte[2] = (byte)(255 - pByte[2]);
                	pByte += 3;
            	}
            	pByte += nOffset;
        	}

        	bmp.UnlockBits(data);
			bmp.MakeTransparent(Color.White);
        	return bmp;
    	}

	}
}
