/*
 * Paints a Windows Forms menu item in a custom style: every constructor turns on OwnerDraw and,
 * directly or through a chained constructor, calls Init, which loads one check-mark icon shared by
 * all items. OnMeasureItem sizes the item and OnDrawItem paints it, each in one of three layouts:
 * a group row (left label, image, right label), an image with optional text, or text with a
 * shortcut. Shortcut keeps its own Keys value apart from the base accelerator, and ShortcutText
 * formats that value and caches the string. The Image setter turns the bitmap into an icon kept in
 * _menuIcon, which is drawn whenever the item is enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// 按照自有风格绘制的下拉菜单。
	/// </summary>
	public class MenuItem : System.Windows.Forms.MenuItem
	{
		#region Statics
		/// <summary>
		/// Shared by all instances; Init fills it the first time and DrawCheckBox paints it over
		/// checked items.
		/// </summary>
		private static System.Drawing.Icon _checkedImage;

		const bool OWNERDRAW = true;
		/// <summary>
		/// Left inset, from the item's bounds, for the check mark, the group label and the menu
		/// image.
		/// </summary>
		const int SBORDER_WIDTH = 1;
		/// <summary>
		/// Padding added to every measured width and to the x position of the item text.
		/// </summary>
		const int BORDER_SIZE = 2;
		/// <summary>
		/// The right-to-left shortcut text is anchored this many pixels left of bounds.Width.
		/// </summary>
		const int LBUFFER_WIDTH = 15;
		/// <summary>
		/// Gap reserved in the measured width between the item text and the shortcut text.
		/// </summary>
		const int SHORTCUT_BUFFER_SIZE = 20;

		/// <summary>
		/// Runs from every constructor, but the null check means the bitmap is converted only once
		/// for the whole class.
		/// </summary>
		static void Init()
		{
			if (_checkedImage == null)
			{
				_checkedImage =
					BitmapToIcon(
						(Bitmap)ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.MenuCheck],false);
			}
		}
		#endregion

		#region Fields

		/// <summary>
		/// Used both to measure and to draw text, so the size OnMeasureItem reserves matches what
		/// is painted.
		/// </summary>
		System.Drawing.Font _font= pelvavio.Windows.Forms.FontCollection.Arial11pxFont;
		private System.Drawing.Image _menuImage;
		/// <summary>
		/// Chooses the group layout in both OnMeasureItem and OnDrawItem; that layout reads
		/// _groupMenuitem and uses _menuImage without a null check, so an image must be set.
		/// </summary>
		private bool _groupmode;
		private GroupMenuItem _groupMenuitem;
		/// <summary>
		/// Stays -1 unless a constructor or the Id setter supplies a value.
		/// </summary>
		private long _id = -1;
		/// <summary>
		/// Constructors that take only text copy the text here, so the value equals the display
		/// text unless it is given separately.
		/// </summary>
		private string _languageIndependentName = "";
		#endregion

		#region Properties

		public MenuItem()
		{
			OwnerDraw = true;
			Init();
		}

		public MenuItem(System.Drawing.Image menuImage)
			: this()
		{
			_menuImage = menuImage;
			// The cast means the image must be a Bitmap; a null image leaves both fields null, and
			// text-only drawing follows.
			_menuIcon = _menuImage != null ? BitmapToIcon((Bitmap)_menuImage,false) : null;
		}

		public MenuItem(string text, long id, string languageIndependentName , System.Drawing.Image menuImage):this(menuImage)
		{
			Text = text;
			_id = id;
			_languageIndependentName = languageIndependentName;
		}

		public MenuItem(System.Drawing.Image menuImage, long id, string languageIndependentName)
			: this(menuImage)
		{
			_id = id;
			_languageIndependentName = languageIndependentName;
		}

		/// <summary>
		/// The only constructor that enables group mode, with the struct supplying both labels and
		/// the pixel widths reserved for them.
		/// </summary>
		public MenuItem(System.Drawing.Image menuImage, GroupMenuItem groupMi, long id, string languageIndependentName)
			: this(menuImage)
		{
			OwnerDraw = true;
			_id = id;
			_groupMenuitem = groupMi;
			GroupMode = true;
			_languageIndependentName = languageIndependentName;
		}

		public MenuItem(string text)
			: base(text)
		{
			OwnerDraw = true;
			_languageIndependentName = text;
			Init();
		}

		public MenuItem(string text, long id)
			: this(text)
		{
			_id = id;
			_languageIndependentName = text;
		}

		public MenuItem(string text, long id, string languageIndependentName)
			: this(text)
		{
			_id = id;
			_languageIndependentName = languageIndependentName;
		}

		public MenuItem(string text, System.EventHandler onClick)
			: base(text, onClick)
		{
			OwnerDraw = true;
			_languageIndependentName = text;
			Init();
		}

		public MenuItem(string text, System.EventHandler onClick, long id)
			: this(text, onClick)
		{
			_id = id;
		}

		public MenuItem(string text, System.EventHandler onClick, long id, string languageIndependentName)
			: this(text, onClick, id)
		{
			_languageIndependentName = languageIndependentName;
		}

		public MenuItem(string text, MenuItem[] items)
			: base(text, items)
		{
			OwnerDraw = true;
			_languageIndependentName = text;
			Init();
		}

		public MenuItem(string text, MenuItem[] items, long id)
			: this(text, items)
		{
			_id = id;
		}

		public MenuItem(string text, MenuItem[] items, long id, string languageIndependentName)
			: this(text, items, id)
		{
			_languageIndependentName = languageIndependentName;
		}

		public MenuItem(string text, System.EventHandler onClick, System.Windows.Forms.Shortcut shortcut)
			: base(text, onClick, shortcut)
		{
			OwnerDraw = true;
			_languageIndependentName = text;
			Init();
		}

		public MenuItem(System.Windows.Forms.MenuMerge mergeType, int mergeOrder, System.Windows.Forms.Shortcut shortcut,
		  string text, System.EventHandler onClick, System.EventHandler onPopup, System.EventHandler onSelect, MenuItem[] items)
			: base(mergeType, mergeOrder, shortcut, text, onClick, onPopup, onSelect, items)
		{
			OwnerDraw = true;
			_languageIndependentName = text;
			Init();
		}

		public MenuItem(System.Windows.Forms.MenuMerge mergeType, int mergeOrder, System.Windows.Forms.Shortcut shortcut,
		  string text,string languageIndependentName, System.EventHandler onClick, System.EventHandler onPopup, System.EventHandler onSelect, MenuItem[] items)
			: base(mergeType, mergeOrder, shortcut, text, onClick, onPopup, onSelect, items)
		{
			OwnerDraw = true;
			_languageIndependentName = languageIndependentName;
			Init();
		}

		/// <summary>
		/// Holds the full Keys value, including combinations the base Shortcut enum cannot
		/// represent; ShortcutText reads only this field.
		/// </summary>
		System.Windows.Forms.Keys _shortCut;
		public System.Windows.Forms.Keys Shortcut
		{
			get
			{
				return _shortCut;
			}
			set
			{
				_shortCut = value;
				_shortcutText = null;
				// Only Keys values that also exist in the Shortcut enum reach the base class, so
				// the native menu registers the accelerator; Delete is kept out of it even though
				// it is defined. Any other combination clears the base accelerator, is stored only
				// in _shortCut and shows up only through ShortcutText.
				if (Enum.IsDefined(typeof(System.Windows.Forms.Shortcut), (int)value)
					&& (value != System.Windows.Forms.Keys.Delete))
				{
					base.Shortcut = (System.Windows.Forms.Shortcut)value;
				}
				else
				{
					base.Shortcut = System.Windows.Forms.Shortcut.None;
				}
			}
		}

		public System.Drawing.Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
				OwnerDraw = true;
			}
		}

		/// <summary>
		/// Only affects measuring items that have an image: when false, the width covers just the
		/// image plus border and ignores text and shortcut.
		/// </summary>
		bool _evenDrawText;
		public bool DrawText
		{
			set
			{
				_evenDrawText = value;
			}
		}

		public long Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public string LanguageIndependentName
		{
			get
			{
				return _languageIndependentName;
			}
			set
			{
				_languageIndependentName = value;
			}
		}

		public System.Drawing.Image Image
		{
			get
			{
				return _menuImage;
			}
			set
			{
				// BitmapToIcon creates a new icon on each call, so the previous one is disposed
				// before it is replaced.
				if (_menuIcon != null)
				{
					_menuIcon.Dispose();
				}
				_menuImage = value;
				_menuIcon =	_menuImage != null ? BitmapToIcon((Bitmap)_menuImage,false) : null;
			}
		}

		public bool GroupMode
		{
			get { return _groupmode; }
			set { _groupmode = value; }
		}

		/// <summary>
		/// Combines the base ShowShortcut flag with a non-None key; DrawMenuText paints the
		/// shortcut only when this is true.
		/// </summary>
		private bool HasShortcut()
		{
			return ShowShortcut && (_shortCut != System.Windows.Forms.Keys.None);
		}

		string _shortcutText;
		public string ShortcutText
		{
			// A value set from outside, or one computed earlier, is returned as is. Setting
			// Shortcut clears it, so the text follows the new key.
			get
			{
				if (_shortcutText != null)
				{
					return _shortcutText;
				}

				if (ShowShortcut && (_shortCut != System.Windows.Forms.Keys.None))
				{
					// Modifiers are taken off in a fixed order, Control, Shift, Alt, each appended
					// as its converter name plus "+": Ctrl+Shift+S builds "Ctrl+Shift+" and later
					// ends as "Ctrl+Shift+S".
					System.Windows.Forms.Keys keys = _shortCut;
					string seq = "";
					if ((keys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
					{
						seq = string.Format("{0}+",System.ComponentModel.TypeDescriptor.GetConverter(keys.GetType()).ConvertToString(System.Windows.Forms.Keys.Control));
						keys &= ~System.Windows.Forms.Keys.Control;
					}

					if ((keys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
					{
						seq = string.Format("{0}{1}+", seq, System.ComponentModel.TypeDescriptor.GetConverter(keys.GetType()).ConvertToString(System.Windows.Forms.Keys.Shift));
						keys &= ~System.Windows.Forms.Keys.Shift;
					}

					if ((keys & System.Windows.Forms.Keys.Alt) == System.Windows.Forms.Keys.Alt)
					{
						seq = string.Format("{0}{1}+", seq, System.ComponentModel.TypeDescriptor.GetConverter(keys.GetType()).ConvertToString(System.Windows.Forms.Keys.Alt));
						keys &= ~System.Windows.Forms.Keys.Alt;
					}

					// The modifiers are gone from keys here, so each key is compared whole. The
					// modifier text is rotated behind the key, dropping its trailing "+":
					// Ctrl+Oemplus becomes "++Ctrl", and Oemplus alone "+".
					if (keys == System.Windows.Forms.Keys.Oemplus)
					{
						seq = seq == "" ? "+" : string.Format("++{0}", seq.Substring(0, seq.Length - 1));
					}
					else
						if (keys == System.Windows.Forms.Keys.OemMinus)
						{
							seq = seq == "" ? "-" : string.Format("-+{0}", seq.Substring(0, seq.Length - 1));
						}
						else
							if (keys == System.Windows.Forms.Keys.OemPipe)
							{
								seq = seq == "" ? "^" : string.Format("^+{0}", seq.Substring(0, seq.Length - 1));
							}
							else
								if (keys == System.Windows.Forms.Keys.Oemtilde)
								{
									seq = seq == "" ? "~" : string.Format("~+{0}", seq.Substring(0, seq.Length - 1));
								}
					else
					if (keys == System.Windows.Forms.Keys.D9
						&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
					{
						// Digit keys use the same rotation as the Oem keys, with the digit as the
						// text: Ctrl+D5 gives "5+Ctrl", and D5 alone gives "5".
						keys &= ~System.Windows.Forms.Keys.D9;
						if (seq == "")
						{
							seq = "9";
						}
						else
						{
							seq = string.Format("9+{0}", seq.Substring(0, seq.Length - 1));
						}
					}
					else
						if (keys == System.Windows.Forms.Keys.D8
							&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
						{
							keys &= ~System.Windows.Forms.Keys.D8;
							if (seq == "")
							{
								seq = "8";
							}
							else
							{
								seq = string.Format("8+{0}", seq.Substring(0, seq.Length - 1));
							}
						}
						else
							if (keys == System.Windows.Forms.Keys.D7
								&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
							{
								keys &= ~System.Windows.Forms.Keys.D7;
								if (seq == "")
								{
									seq = "7";
								}
								else
								{
									seq = string.Format("7+{0}", seq.Substring(0, seq.Length - 1));
								}
							}
							else
								if (keys == System.Windows.Forms.Keys.D6
									&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
								{
									keys &= ~System.Windows.Forms.Keys.D6;
									if (seq == "")
									{
										seq = "6";
									}
									else
									{
										seq = string.Format("6+{0}", seq.Substring(0, seq.Length - 1));
									}
								}
								else
									if (keys == System.Windows.Forms.Keys.D5
										&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
									{
										keys &= ~System.Windows.Forms.Keys.D5;
										if (seq == "")
										{
											seq = "5";
										}
										else
										{
											seq = string.Format("5+{0}", seq.Substring(0, seq.Length - 1));
										}
									}
									else
										if (keys == System.Windows.Forms.Keys.D4
											&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
										{
											keys &= ~System.Windows.Forms.Keys.D4;
											if (seq == "")
											{
												seq = "4";
											}
											else
											{
												seq = string.Format("4+{0}", seq.Substring(0, seq.Length - 1));
											}
										}
										else
											if (keys == System.Windows.Forms.Keys.D3
												&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
											{
												keys &= ~System.Windows.Forms.Keys.D3;
												if (seq == "")
												{
													seq = "3";
												}
												else
												{
													seq = string.Format("3+{0}", seq.Substring(0, seq.Length - 1));
												}
											}
											else
												if (keys == System.Windows.Forms.Keys.D2
													&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
												{
													keys &= ~System.Windows.Forms.Keys.D2;
													if (seq == "")
													{
														seq = "2";
													}
													else
													{
														seq = string.Format("2+{0}", seq.Substring(0, seq.Length - 1));
													}
												}
												else
													if (keys == System.Windows.Forms.Keys.D1
														&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
													{
														keys &= ~System.Windows.Forms.Keys.D1;
														if (seq == "")
														{
															seq = "1";
														}
														else
														{
															seq = string.Format("1+{0}", seq.Substring(0, seq.Length - 1));
														}
													}
													else
														if (keys == System.Windows.Forms.Keys.D0
															&& (keys & System.Windows.Forms.Keys.F1) != System.Windows.Forms.Keys.F1)
														{
															keys &= ~System.Windows.Forms.Keys.D0;
															if (seq == "")
															{
																seq = "0";
															}
															else
															{
																seq = string.Format("0+{0}", seq.Substring(0, seq.Length - 1));
															}
														}
														else
					{
						// Any other key has its converter name appended after the modifiers, for
						// example "Ctrl+" plus "S".
						seq = string.Format("{0}{1}", seq, System.ComponentModel.TypeDescriptor.GetConverter(keys.GetType()).ConvertToString(keys));
					}
					// Removes "+" followed by the converter's text for Keys.None, so a
					// modifier-only value such as Control alone ends as "Ctrl" instead of a
					// trailing none marker; the result is cached.
					_shortcutText = seq.Replace(string.Format("+{0}", System.ComponentModel.TypeDescriptor.GetConverter(keys.GetType()).ConvertToString(System.Windows.Forms.Keys.None)), "");
					return _shortcutText;
				}
				// Reached when ShowShortcut is off or no key is set; nothing is cached, so each
				// later read checks again.
				return null;
			}
			set
			{
				_shortcutText = value;
			}
		}
		#endregion

		#region Functions

		/// <summary>
		/// True only for entries sitting directly on a MainMenu bar; these get centered text, the
		/// light background and no shortcut or check column offset.
		/// </summary>
		private bool IsTopLevel()
		{
			return Parent is System.Windows.Forms.MainMenu;
		}

		/// <summary>
		/// Climbs through parents of this class and decides at the first parent that is not one:
		/// true only if that parent is a MainMenu, so a base MenuItem in the chain yields false.
		/// </summary>
		public bool IsMainMenuChild()
		{
			if (Parent is MenuItem)
			{
				return ((MenuItem)Parent).IsMainMenuChild();
			}
			else
			{
				return (Parent is System.Windows.Forms.MainMenu);
			}
		}

		/// <summary>
		/// Only Text, Id and LanguageIndependentName pass through the constructor; the base
		/// CloneMenu copies the base properties, then the child list is cleared and rebuilt from
		/// recursive clones so children of this class are copied through this method.
		/// </summary>
		public MenuItem CloneMenu()
		{
			MenuItem newItem = new MenuItem(Text, Id, LanguageIndependentName);
			newItem.CloneMenu(this);
			newItem.MenuItems.Clear();
			for (int i = 0; i < MenuItems.Count; i++)
			{
				if (MenuItems[i] is MenuItem)
				{
					newItem.MenuItems.Add(((MenuItem)MenuItems[i]).CloneMenu());
				}
				else
				{
					newItem.MenuItems.Add(MenuItems[i].CloneMenu());
				}
			}

			return newItem;
		}

		/// <summary>
		/// Group rows with LTextLength 60, a 16-pixel image and RTextLength 40 measure
		/// 2+60+5+16+5+40 = 128 wide; image items use the image height; text items use the system
		/// menu height, or 4 for a "-" separator.
		/// </summary>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			StringFormat title = new StringFormat();
			title.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			Font drawFont = _font;

			if (_groupmode)
			{
				e.ItemHeight = _menuImage != null ? _menuImage.Height + 5 : SystemInformation.MenuHeight + 5;
				e.ItemWidth = BORDER_SIZE + _groupMenuitem.LTextLength + 5 + _menuImage.Width + 5 + _groupMenuitem.RTextLength;
			}
			else
			{
				if (_menuImage != null)
				{
					e.ItemHeight = _menuImage.Height;
					if (!_evenDrawText)
					{
						e.ItemWidth = _menuImage.Width + BORDER_SIZE;
					}
					else
					{
						// The 1000-pixel layout width caps the measured width for very long
						// strings.
						System.Drawing.SizeF size = e.Graphics.MeasureString(ShortcutText, drawFont, 1000);
						int shortCutWidth = (int)size.Width;
						size = e.Graphics.MeasureString(Text, drawFont, 1000, title);
						int textSize = (int)size.Width;
						// With no text and no shortcut, the text gap is not reserved and the item
						// is as wide as the image plus border.
						if (shortCutWidth == 0 && textSize == 0)
						{
							e.ItemWidth = _menuImage.Width + BORDER_SIZE;
						}
						else
						{
							e.ItemWidth =
								_menuImage.Width + textSize + SHORTCUT_BUFFER_SIZE + shortCutWidth + BORDER_SIZE;
						}
					}
				}
				else if (!OwnerDraw)
				{
					// Reached only when OwnerDraw has been cleared after construction, because
					// every constructor sets it.
					base.OnMeasureItem(e);
				}
				else
				{
					//Text;
					System.Drawing.SizeF size = e.Graphics.MeasureString(ShortcutText, drawFont, 1000);
					int shortCutWidth = (int)size.Width;
					// Fallback estimate kept when MeasureString throws: 10 characters at font size
					// 11 give 110.
					int sz = (int)(Text.Length * drawFont.Size);
					try
					{
						sz = (int)e.Graphics.MeasureString(Text, drawFont, 1000, title).Width;
					}
					catch (Exception)
					{
						//SKIP
					}
					e.ItemHeight = this.Text == "-" ? 4 : SystemInformation.MenuHeight;

					// Items on the menu bar reserve no check column, gap or shortcut width.
					if (Parent is System.Windows.Forms.MainMenu)
					{
						e.ItemWidth = sz + BORDER_SIZE;
					}
					else
					{
						// For example, a 13-pixel check column, 50 pixels of text and a 30-pixel
						// shortcut give 13+50+20+30+2 = 115.
						e.ItemWidth = SystemInformation.MenuCheckSize.Width + sz + SHORTCUT_BUFFER_SIZE + shortCutWidth + BORDER_SIZE;
					}
				}
			}
			title.Dispose();
		}

		#region Draw Event
		/// <summary>
		/// Selected and HotLight both use the selection color; otherwise bar entries get the light
		/// background and dropdown entries the active background.
		/// </summary>
		private static void DrawBackground(Graphics g, Rectangle bounds, DrawItemState state, bool isParent)
		{
			bool menuSelected = (state & DrawItemState.Selected) > 0;
			bool menuDown = ((state & DrawItemState.HotLight) == DrawItemState.HotLight);

			Color c;

			if (menuSelected)
			{
				c = pelvavio.Windows.Forms.ColorCollection.MenuSelected;
			}
			else if (menuDown)
			{
				c = pelvavio.Windows.Forms.ColorCollection.MenuSelected;
			}
			else
			{
				c = isParent ? pelvavio.Windows.Forms.ColorCollection.LightBackGround : pelvavio.Windows.Forms.ColorCollection.ActiveBackGround;
			}

			using (SolidBrush b = new SolidBrush(c))
			{
				// The fill is limited to the intersection of the current clip and the item bounds,
				// so nothing outside the clip is painted.
				Region region = g.Clip;

				region.Intersect(bounds);

				g.FillRegion(b, region);
				region.Dispose();
			}
		}

		private static void DrawCheckBox(Graphics g, Rectangle bounds)
		{
			if (_checkedImage != null)
			{
				// Centers the icon in the check column after the left inset: with a 13-pixel
				// column and a 9-pixel icon it starts at left+1+2.
				g.DrawIconUnstretched(_checkedImage, new Rectangle(bounds.Left + SBORDER_WIDTH + (SystemInformation.MenuCheckSize.Width - _checkedImage.Width) / 2
					, bounds.Top + (bounds.Height - _checkedImage.Height) / 2, _checkedImage.Width, _checkedImage.Height));
			}
		}

		#region DrawMenuText
		/// <summary>
		/// Gray text for disabled items and black otherwise; the selected flag does not change the
		/// color here.
		/// </summary>
		private void DrawMenuText(Graphics g, Rectangle bounds, bool selected)
		{
			// Text
			SolidBrush stringBrush;

			if (!Enabled)
			{
				stringBrush = new SolidBrush(Color.Gray);
			}
			else
			{
				stringBrush = new SolidBrush(Color.Black);
			}

			int imageWidth = 0;
			if (_menuImage != null)
			{
				imageWidth = _menuImage.Width;
			}

			// Bar entries are centered: 60-pixel bounds and 40-pixel text give an offset of 10;
			// dropdown entries start after the check column instead.
			int offset = ((bounds.Width - (int)g.MeasureString(Text, _font).Width) / 2);

			if (!IsTopLevel())
			{
				offset = SystemInformation.MenuCheckSize.Width;
			}

			StringFormat title = new StringFormat();
			try
			{
				title.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

				// The image width is added so the text starts to the right of the image that
				// DrawMenuImage places at the same offset.
				g.DrawString(Text, _font, stringBrush,
					bounds.Left + imageWidth + offset + BORDER_SIZE,
					bounds.Top + (bounds.Height - _font.Height) / 2,
					title);
			}
			finally
			{
				title.Dispose();
			}

			if (!IsTopLevel() && HasShortcut())
			{
				StringFormat shortCut = new StringFormat();
				try
				{
					shortCut.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

					// The right-to-left direction lays the shortcut text out ending near this x,
					// aligning the shortcuts of all dropdown items.
					g.DrawString(ShortcutText, _font, stringBrush, bounds.Width - LBUFFER_WIDTH,
						bounds.Top + (bounds.Height - _font.Height) / 2, shortCut);
				}
				finally
				{
					shortCut.Dispose();
				}
			}
			stringBrush.Dispose();
		}
		#endregion
		/// <summary>
		/// Positions match OnMeasureItem: the left label is right-aligned in its reserved box after
		/// the check column, the image follows 5 pixels later, and the right label is right-aligned
		/// against bounds.Right.
		/// </summary>
		private void DrawGroupMenuitem(Graphics g, Rectangle bounds)
		{
			int x = this.IsTopLevel() ? 0 : SystemInformation.MenuCheckSize.Width;
			int adjustedLeft = bounds.Left + SBORDER_WIDTH + x;
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Far;
			SolidBrush sBrush = new SolidBrush(Color.Black);
			try
			{
				g.DrawString(_groupMenuitem.LeftText, this.Font, sBrush, new Rectangle(new Point(adjustedLeft,
				bounds.Top + (bounds.Height - _font.Height) / 2), new Size(_groupMenuitem.LTextLength, _font.Height)),
				strFormat);
				g.DrawImage(_menuImage, new Rectangle(new Point(adjustedLeft + _groupMenuitem.LTextLength + 5, bounds.Top + (bounds.Height - _menuImage.Height) / 2), _menuImage.Size));
				g.DrawString(_groupMenuitem.RightText, Font, sBrush,
				new Rectangle(new Point(bounds.Right - _groupMenuitem.RTextLength, bounds.Top + (bounds.Height - _font.Height) / 2), new Size(_groupMenuitem.RTextLength, _font.Height)),
				strFormat);
			}
			finally
			{
				if (sBrush != null)
				{
					sBrush.Dispose();
				}
			}
			strFormat.Dispose();
		}

		/// <summary>
		/// Uses the same offset as DrawMenuText; enabled items draw the cached icon, disabled ones
		/// a grayed copy of the original image in the menu color.
		/// </summary>
		private void DrawMenuImage(Graphics g, Rectangle bounds)
		{
			if (_menuImage != null)
			{
				int offset = ((bounds.Width - (int)g.MeasureString(Text, _font).Width) / 2);

				if (!IsTopLevel())
				{
					offset = SystemInformation.MenuCheckSize.Width;
				}

				if (Enabled)
				{
					g.DrawIconUnstretched(_menuIcon,
						new Rectangle(bounds.Left + SBORDER_WIDTH + offset,
						bounds.Top + (bounds.Height - _menuImage.Height) / 2
						, _menuImage.Width, _menuImage.Height
						)
					);
				}
				else
				{
					ControlPaint.DrawImageDisabled(g, _menuImage, (bounds.Left + SBORDER_WIDTH + offset), (bounds.Top + (bounds.Height - _menuImage.Height) / 2), SystemColors.Menu);
				}
			}
		}
		#endregion
		/// <summary>
		/// Derived from _menuImage by BitmapToIcon and rebuilt by the Image setter whenever the
		/// image changes.
		/// </summary>
		private System.Drawing.Icon _menuIcon;

		/// <summary>
		/// Without preserve the bitmap is copied at its own size; with preserve it is scaled
		/// keeping the aspect ratio, and a source-sized rectangle centered on the longer side is
		/// cropped, offsets clamped to zero. The temporary bitmap is disposed and only the icon is
		/// returned.
		/// </summary>
		private static System.Drawing.Icon BitmapToIcon(Bitmap obm, bool preserve)
		{
			int width = obm.Width;
			int height = obm.Height;

			Bitmap bitTmp;

			if (!preserve)
			{
				bitTmp = new Bitmap(obm, width, height);
			}
			else
			{
				Rectangle rectTmp = new Rectangle(0, 0, width, height);

				if (obm.Width >= obm.Height)
				{
					bitTmp = new Bitmap(obm, ((height * obm.Width) / obm.Height), height);

					rectTmp.X = (bitTmp.Width - width) / 2;

					if (rectTmp.X < 0)
						rectTmp.X = 0;
				}
				else
				{
					bitTmp = new Bitmap(obm, width, (width * obm.Height) / obm.Width);

					rectTmp.Y = (bitTmp.Height - height) / 2;

					if (rectTmp.Y < 0)
						rectTmp.Y = 0;
				}

				bitTmp = bitTmp.Clone(rectTmp, bitTmp.PixelFormat);
			}
			System.Drawing.Icon iconTmp = Icon.FromHandle(bitTmp.GetHicon());
			bitTmp.Dispose();
			return iconTmp;
		}

		/// <summary>
		/// The background is painted first, then the separator, group row or text and image, and
		/// the check mark last so it lies on top.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			bool menuSelected = (e.State & DrawItemState.Selected) > 0 ||
				((e.State & DrawItemState.HotLight) == DrawItemState.HotLight);

			DrawBackground(e.Graphics, e.Bounds, e.State, IsTopLevel());

			if (Text == "-")
			{
				// A separator first covers the whole item in the active background, hiding any
				// selection color.
				using (SolidBrush s2 =
					new SolidBrush(ColorCollection.ActiveBackGround))
				{
					e.Graphics.FillRectangle(s2, e.Bounds);
				}
				using (Pen p =
					new Pen(Color.FromArgb(102, 102, 102), 1))
				{
					// A dark line at top+2 with a white line right below at top+3 forms the
					// separator groove.
					e.Graphics.DrawLine(p, e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Top + 2);
					Pen p2 = new Pen(Color.White);
					e.Graphics.DrawLine(p2, e.Bounds.Left + 2, e.Bounds.Top + 3, e.Bounds.Width - 4, e.Bounds.Top + 3);
					p2.Dispose();
				}
			}
			else if (_groupmode)
			{
				DrawGroupMenuitem(e.Graphics, e.Bounds);
			}
			else
			{
				DrawMenuText(e.Graphics, e.Bounds, menuSelected);

				DrawMenuImage(e.Graphics, e.Bounds);
			}
			// The check mark is drawn when either the draw state or the Checked property says so.
			if ((e.State & DrawItemState.Checked) == DrawItemState.Checked || Checked)
			{
				DrawCheckBox(e.Graphics, e.Bounds);
			}
		}
		#endregion

		/// <summary>
		/// LTextLength and RTextLength are pixel widths reserved for the two labels, used the same
		/// way by OnMeasureItem and DrawGroupMenuitem.
		/// </summary>
		public struct GroupMenuItem
		{
			public string LeftText;
			public string RightText;
			public int LTextLength;
			public int RTextLength;
		}
	}
}
