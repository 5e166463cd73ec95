/*
 * Draws a 16-pixel-high horizontal scroll bar: a tiled background track, a left and a right arrow
 * button, and a thumb assembled from image pieces. The images are loaded once for the whole type
 * and shared by every instance. The constructor sets the height and orientation, feeds Width into
 * the inherited Length, and adds the two buttons as child controls whose mouse events go to
 * handlers in the base class. Each paint rebuilds the thumb rectangle from the inherited
 * ThumbPosition and ThumbSize, and every resize copies Width into Length again before repainting.
 */
namespace pelvavio.Windows.Forms
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using ImagesCPP;

	/// <summary>
	/// Summary description for HScrollBar.
	/// </summary>
	public class HScrollBar : BasicScrollBar		// horizontaler scrollbar
	{
		/// <summary>
		/// Set once the static constructor has filled the shared image fields below.
		/// </summary>
		private static bool _initStatic = false;
		/// <summary>
		/// Rebuilt on every paint; it is only as current as the last OnPaint call.
		/// </summary>
		private Rectangle _thumbRect;
		private static Image _arrow_left_AT;
	    private static Image _arrow_left_BT;	
        private static Image _arrow_right_AT;
		private static Image _arrow_right_BT;
		private static Image _scroller_left;
		private static Image _scroller_middle;
		private static Image _scroller_right;
		private static Image _scroller_bgr;

		static HScrollBar()
		{
			if( !_initStatic )
			{
				_arrow_left_AT =  ImageContainer.Instance[ ImageEnum.ArrowLeftGrayAktiv ];
				_arrow_left_BT = ImageContainer.Instance[ ImageEnum.ArrowLeftGrayDown ];	
				_arrow_right_AT =  ImageContainer.Instance[ ImageEnum.ArrowRightGrayAktiv ];
				_arrow_right_BT = ImageContainer.Instance[ ImageEnum.ArrowRightGrayDown ];	
				_scroller_left = ImageContainer.Instance[ ImageEnum.ScrollerHoriLeft ];	
				_scroller_middle = ImageContainer.Instance[ ImageEnum.ScrollerHoriMiddle ];	
				_scroller_right = ImageContainer.Instance[ ImageEnum.ScrollerHoriRight ];	
				_scroller_bgr = ImageContainer.Instance[ImageEnum.BackgroundHori];
				_initStatic = true;
			}
		}

		/// <summary>
		/// Erstellt ein neues HscrollBar
		/// </summary>
		public HScrollBar()
		{
			Height = 16;

			// Length follows the width, so the base class measures the track along the horizontal
			// axis; OnSizeChanged keeps this in step after resizing.
			Length = Width;
			ScrollOrientation = ScrollOrientation.HorizontalScroll;

			InitializeComponents();
		}

		private void InitializeComponents()		// erstellt die DowUp Control
		{
			DecrementButton = new Button( _arrow_left_BT, _arrow_left_BT, _arrow_left_AT );
			DecrementButton.Size = new Size( 16, 16 );
			DecrementButton.Location = new Point( 0, 0 );
            DecrementButton.ButtonWithBorder = false;
			DecrementButton.MouseDown += new MouseEventHandler(DecrementMouseDown);
			DecrementButton.MouseUp += new MouseEventHandler(DecrementMouseUp);

			IncrementButton = new Button(  _arrow_right_BT, _arrow_right_BT, _arrow_right_AT );
			IncrementButton.Size = new Size( 16, 16 );
            // Placed against the right edge at creation; the Right anchor keeps it there when
            // Width changes later.
            IncrementButton.Location = new Point(Width - 16, 0);
            IncrementButton.ButtonWithBorder = false;
			IncrementButton.Anchor = AnchorStyles.Right;
			IncrementButton.MouseDown += new MouseEventHandler(IncrementMouseDown);
			IncrementButton.MouseUp += new MouseEventHandler(IncrementMouseUp);

			Controls.AddRange(new Control[] { DecrementButton, IncrementButton });
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>
		/// PaintEventArgs
		/// </remarks>
		protected override void OnPaint( PaintEventArgs e)
		{
			base.OnPaint( e );
            // Tiles the background from x = 16 for as long as a tile starts before Width - 16,
            // leaving the two 16-pixel button areas at the ends.
            int i = 16;
            while (i < Width-16)
            {
                e.Graphics.DrawImage( _scroller_bgr, i , 0,_scroller_bgr.Width,  16 );
                i += _scroller_bgr.Width;
            }

			_thumbRect = new Rectangle( new Point( (int)ThumbPosition, 0), new Size( (int)ThumbSize, 16 ) );
			// The thumb is an 8-pixel left cap, whole middle tiles, an optional partial tile, and
			// an 8-pixel right cap.
			e.Graphics.DrawImage( _scroller_left, _thumbRect.Left, 0, 8, 16 );
			// die Knöpfe zwischen den Anfängen und Endstücken des ScrollThumb
			int partSlack = ( _thumbRect.Width - 16) % _scroller_middle.Width; 
			// Example with a thumb 50 wide and middle tiles 10 wide: the loop draws whole tiles at
			// Left+8, Left+18 and Left+28. The slack is (50 - 16) % 10 = 4, so a 4-pixel piece
			// fills Left+38 to Left+42, up to the right cap.
			for(int thumbPos = _thumbRect.Left + 8; thumbPos + _scroller_middle.Width <= _thumbRect.Right -8 ; thumbPos += _scroller_middle.Width)
			{
				e.Graphics.DrawImage( _scroller_middle, thumbPos, 0, _scroller_middle.Width, _scroller_middle.Height );
			}
			if( partSlack > 0 )		// kleines Endstück
			{
				e.Graphics.DrawImage( _scroller_middle, _thumbRect.Right - 8 - partSlack, 0, partSlack, 16 );
			}
			e.Graphics.DrawImage( _scroller_right, _thumbRect.Right -8 , 0, 8, 16 );
		}

		/// <summary>
		/// OnSizeChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged( EventArgs e )
		{
			base.OnSizeChanged (e);
			// The control width is copied into Length before Refresh, so the repaint uses the new
			// size.
			Length = Width;
			Refresh (); 
		}

	}
}
