namespace pelvavio.Windows.Forms
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using pelvavio.GUIBase.Helper;
	using pelvavio.Base;
	
    /// <summary>
    /// Label controll
    /// </summary>
	public class Label : System.Windows.Forms.Label, ITooltip
	{
		bool	_tabControlLabel;
		bool	_shadowLabel;
		bool	_verticalLabel;
		bool	_trimText = true;
		EmbossStyles	_embossStyle;
		// Set before the base constructor, which on Mono already assigns TextAlign.
		StringFormat _formatter = new StringFormat();

        /// <summary>
        /// Create new instance of the <see cref="Label" />
        /// </summary>
        public Label()
		{
			// User painting with double buffering means OnPaint draws every pixel itself; only the
			// unshadowed, untrimmed horizontal path hands drawing back to the base label.
			SetStyle( ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
			ForeColor = Color.Black;
			Font = FontCollection.LabelFont;
			BorderStyle = BorderStyle.None;
			// The formatter starts with default near/near alignment; it only follows TextAlign
			// once that setter runs, so a label whose TextAlign is never assigned draws top-left.
			_formatter = new StringFormat();
			TabStop = false;
		}

        /// <summary>
        /// Create new instance of the <see cref="Label" />
        /// </summary>
        /// <param name="selectable">Value indicating whether the label should be selectable.</param>
        public Label(bool selectable) : this()
        {
            // Runs after the parameterless constructor, so this overrides any selectable flag that
            // constructor left in place.
            this.SetStyle(ControlStyles.Selectable, selectable);
        }

        /// <summary>
        /// Sets text align
        /// </summary>
        [Category("Appearance"), 
        DefaultValue(ContentAlignment.TopLeft)]
        public override ContentAlignment TextAlign
        {
            get 
            { 
                return base.TextAlign; 
            }
            set 
            {
                base.TextAlign = value; 

                switch( value )
                {
                    case ContentAlignment.BottomCenter:
                        _formatter.LineAlignment = StringAlignment.Far;
                        _formatter.Alignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.BottomLeft:
                        _formatter.LineAlignment = StringAlignment.Far;
                        _formatter.Alignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.BottomRight:
                        _formatter.LineAlignment = StringAlignment.Far;
                        _formatter.Alignment = StringAlignment.Far;
                        break;
                    case ContentAlignment.MiddleCenter:
                        _formatter.LineAlignment = StringAlignment.Center;
                        _formatter.Alignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.MiddleLeft:
                        _formatter.LineAlignment = StringAlignment.Center;
                        _formatter.Alignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.MiddleRight:
                        _formatter.LineAlignment = StringAlignment.Center;
                        _formatter.Alignment = StringAlignment.Far;
                        break;
                    case ContentAlignment.TopCenter:
                        _formatter.LineAlignment = StringAlignment.Near;
                        _formatter.Alignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.TopLeft:
                        _formatter.LineAlignment = StringAlignment.Near;
                        _formatter.Alignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopRight:
                        _formatter.LineAlignment = StringAlignment.Near;
                        _formatter.Alignment = StringAlignment.Far;                    
                        break;
                }
            }
        }

        /// <summary>
		/// Sets text draw options
		/// </summary>
		public StringFormat StringFormat
		{
			get
			{
				return _formatter;
			}
			set
			{
				// Replaces the formatter that TextAlign writes into, so alignment set earlier is
				// lost unless the new format carries it, and later TextAlign changes mutate this
				// caller's instance.
				_formatter = value;
			}
		}

		/// <summary>
		/// Vertical
		/// </summary>
		public bool Vertical
		{
			set
			{
				_verticalLabel = value;
			}
			get
			{
				return _verticalLabel;
			}
		}

		/// <summary>
		/// TabControlLabel
		/// </summary>
		public bool TabControlLabel
		{
			set
			{
				_tabControlLabel = value;
			}
			get
			{
				return _tabControlLabel;
			}
		}

		/// <summary>
		/// Shadow
		/// </summary>
		public bool Shadow
		{
			set
			{
				_shadowLabel = value;
			}
			get
			{
				return _shadowLabel;
			}
		}
		
		/// <summary>
		/// Emboss
		/// </summary>
		public EmbossStyles EmbossStyle
		{
			set
			{
				_embossStyle = value;
			}
			get
			{
				return _embossStyle;
			}
		}

		/// <summary>
		/// TrimText
		/// </summary>
		public bool TrimText
		{
			set
			{
				_trimText = value;
			}
			get
			{
				return _trimText;
			}
		}

		/// <summary>
		/// 150x25
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size( 150, 25 );
			}
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>
		/// PaintEventArgs
		/// </remarks>
		protected override void  OnPaint(PaintEventArgs e)
		{
			// The one-pixel drop shadow is drawn when Shadow is set or the fore colour equals the
			// shadow palette text colour.
			bool shadow = _shadowLabel || ForeColor == ColorCollection.ShadowPaletteText ;
			using( SolidBrush sb = new SolidBrush( ForeColor ))
			{
				string	txt = Text;
				// Text that starts with "@" is treated as a language id and replaced by its
				// translation before drawing, while the stored Text stays unchanged.
				if( txt.StartsWith( "@" ) )
				{
					txt = Language.Instance.getStringForId( Text );
				}
                e.Graphics.TextRenderingHint =StaticControl.TextRenderingHint;
				if( _verticalLabel )// verticaler Text
				{
					if( Language.Instance.IsAsianLanguage )
					{
						// asiatischer Text
						_formatter.Alignment = StringAlignment.Center;
						// Asian vertical text is drawn one character per line in a 16 pixel wide
						// column, starting 2 pixels from the top and moving down one font height
						// per character; with a 12 pixel font, 3 characters land at y = 2, 14 and
						// 26.
						int	y = 2;
						for( int i = 0; i < txt.Length ; i++ )
						{
							char[] c = txt.ToCharArray();
							e.Graphics.DrawString( c[ i ].ToString(), Font, sb, new Rectangle( 2, y, 16, Font.Height), _formatter );
							y += Font.Height;
						}
					}
					else
					{		// rotiern
						// The current transform is kept so the rotation only affects this text and
						// later drawing uses the original coordinates.
						Matrix	oldM = e.Graphics.Transform;
						Matrix	m = new Matrix();

						// Rotates 90 degrees around x = 11 at half the width, so horizontal text
						// runs top to bottom down the control.
						m.RotateAt( 90, new PointF( 11, Width/2 ) );
						e.Graphics.Transform = m;
						e.Graphics.DrawString( txt, Font, sb, 1, 0 );
						e.Graphics.Transform = oldM;
						m.Dispose();
						oldM.Dispose();
					}
				}
				else					// Üblicher Text
				{
					if( _trimText )
					{
						// The shadow is drawn first, one pixel right and down, so the main text
						// covers it and only its offset edge shows.
						if( shadow )
						{
							Rectangle r = ClientRectangle;
							r.Offset( 1, 1 );
							using( SolidBrush sb2 = new SolidBrush( ColorCollection.ShadowOfShadowPaletteText ) )
							{
								e.Graphics.DrawString( txt, Font, sb2, r, _formatter );
							}
						}
						// Drawing inside ClientRectangle with the formatter clips and wraps the
						// text to the control and applies TextAlign; the untrimmed branch below
						// draws at the rectangle with no format.
						e.Graphics.DrawString( txt, Font, sb, ClientRectangle, _formatter );
					}
					else
					{
						if( shadow )
						{
							Rectangle r = ClientRectangle;
							r.Offset( 1, 1 );
							using( SolidBrush sb2 = new SolidBrush( ColorCollection.ShadowOfShadowPaletteText ) )
							{
								e.Graphics.DrawString( txt, Font, sb2, r );
							}
							e.Graphics.DrawString( txt, Font, sb, ClientRectangle );
						}
						else
						{
							// Without a shadow or trimming, the base label paints its own text.
							base.OnPaint (e);
						}
					}
				}
				// Tab control labels get a white top and left edge and a black right edge, with no
				// bottom line.
				if( _tabControlLabel )
				{
					e.Graphics.DrawLine( Pens.White, 0, 0, 0, Height-1);
					e.Graphics.DrawLine( Pens.White, 0, 0, Width-1, 0);
					e.Graphics.DrawLine( Pens.Black, Width-1, 0, Width-1, Height-1);
				}
				if( _embossStyle != EmbossStyles.NotEmbossed)
				{
					Color cw = Color.FromArgb(255, 255, 255);
					Color cd = Color.FromArgb(121, 121, 121);

					using( Pen pw = new Pen(cw, 1), pd = new Pen( cd, 1 ) )
					{
						// Sunken puts the dark grey on the top and left and white on the right and
						// bottom; Raised swaps them.
						if (_embossStyle == EmbossStyles.Sunken)
						{
							e.Graphics.DrawLine(pw, Width-1, 0, Width-1, Height-1);
							e.Graphics.DrawLine(pw, 0, Height-1, Width, Height-1);
							e.Graphics.DrawLine(pd, 0, 0, Width-1, 0);
							e.Graphics.DrawLine(pd, 0, 0, 0, Height-1);
						}
						else if (_embossStyle == EmbossStyles.Raised)
						{
							e.Graphics.DrawLine(pw, 0, 0, Width-1, 0);
							e.Graphics.DrawLine(pw, 0, 0, 0, Height-1);
							e.Graphics.DrawLine(pd, Width-1, 0, Width-1, Height-1);
							e.Graphics.DrawLine(pd, 0, Height-1, Width, Height-1);
						}
					}
				}
			}
		}

        // static methods 
        /// <summary>
        /// calculates the needed size for a *Lable* with specified text and font and witdth
        /// </summary>
        /// <param name="text">Text for the Label</param>
        /// <param name="font">Font used for text</param>
        /// <param name="maxWidth">Maximum width of label</param>
        /// <returns>The needed size of the Label</returns>
        public static Size NeededSize(string text, Font font, int maxWidth)
        {
            // create own label
            Label lbl = new Label();
            // A temporary label provides a Graphics so the text can be measured with the same
            // rendering hint that OnPaint uses.
            Graphics g = lbl.CreateGraphics();
            g.TextRenderingHint = StaticControl.TextRenderingHint; 
            SizeF actualSize = g.MeasureString(text, font, maxWidth, StringFormat.GenericTypographic);
            g.Dispose();
            lbl.Dispose();
            // Extra height is added per line: 3.5 pixels each, rounded up once. Text 40 high in a
            // 13 pixel font counts ceil(40/13) = 4 lines, giving ceil(40 + 14) = 54; the width
            // gets 15 pixels on top.
            int lines = (int)Math.Ceiling(actualSize.Height / font.Height);
            return new Size((int)Math.Ceiling(actualSize.Width) + 15,(int)Math.Ceiling( actualSize.Height + lines * 3.5));
        }
                
        /// <summary>
        /// calculates the needed size for a *Lable* with specified text and font
        /// </summary>
        /// <param name="text">Text shown in the label</param>
        /// <param name="font">The font used in drawing the text</param>
        /// <returns>The needed size</returns>
        public static Size NeededSize(string text, Font font)
        {
            // create own label
            Label lbl = new Label();
            Graphics g = lbl.CreateGraphics();
            g.TextRenderingHint = StaticControl.TextRenderingHint;
            SizeF actualSize = g.MeasureString(text, font);
            g.Dispose();
            lbl.Dispose();

            // Unwrapped measurement with default formatting, padded by 5 pixels each way.
            return new Size((int)Math.Ceiling(actualSize.Width) + 5,(int)Math.Ceiling( actualSize.Height) + 5);
        }

        /// <summary>
        /// Calculates needed width of the requested text
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="font">Ffont</param>
        /// <returns>The needed width</returns>
        public static int NeededWidth(string text, Font font)
        {
            // create own label
            Label lbl = new Label();
            Graphics g = lbl.CreateGraphics();
            g.TextRenderingHint =StaticControl.TextRenderingHint;
            // Width is rounded to the nearest pixel here rather than rounded up as in NeededSize,
            // and then padded by 5.
            int ret = (int)Math.Round(g.MeasureString(text, font).Width);
            g.Dispose();
            lbl.Dispose();
            return ret + 5;
        }

        /// <summary>
        /// calculates needed height of a *Label* accordingly to font, text and graphic object
        /// </summary>
        /// <param name="font">Feont used to draw the text</param>
        /// <param name="text">Text which will be displayed in the label</param>
        /// <param name="g">graphics object</param>
        /// <returns>The needed Height</returns>
        public static int NeededHeight(Font font, string text, Graphics g)
        {
            // Asian text is laid out vertically one character per line, so the height grows with
            // character count: 4 characters in a 15 pixel font give 4 * 14 + 4 = 60.
            if (Language.Instance.IsAsianLanguage)
            {
                return text.Length * (font.Height - 1) + 4;
            }
            else
            {
                // Otherwise the text is rotated, so its measured width becomes the height needed.
                return(int)Math.Round( g.MeasureString(text, font).Width + 5);
            }
        }

        #region ITooltip Members

        /// <summary>
        /// Gets or sets the tooltip text for the <see cref="Label" />
        /// </summary>
        [
        Browsable(true),
        Category("Behavior"),
        Description("Sets tooltip")
        ]
        public string TooltipText
        {
            get { return _tooltip; }
            set { 
                _tooltip = value; 
                // Once set to a non-empty value the tooltip stays enabled; clearing the text
                // afterwards does not turn it off again.
                if( value != "" )
                {
                    this._showToolTip = true;
                }
            }
        }
        string _tooltip = "";
        bool _showToolTip = false;

        /// <summary>
        /// Gets the windows handle.
        /// </summary>
        [Browsable(false)]
        public IntPtr WindowHandle
        {
            get { return this.Handle; }
        }

        #endregion 

        /// <summary>
        /// Fires the <see cref="MouseEnter"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            if( this._showToolTip )
            {
                Tooltip.setTooltip(this);
            }
        }
        
	}
}
