/*
 * A shared palette of fixed System.Drawing colors plus four 1-pixel pens. Every member is public
 * static and not readonly, so any code can reassign a value for the whole process, and the struct
 * holds no instance state. ProgressBar reads ActiveBackGround for its background, and reads
 * EmbossDownDark and EmbossDownLight to build its own border pens on each paint. Only the pens are
 * derived: they are built once, when the type is first used, from the emboss colors.
 */
using System.Drawing;

namespace pelvavio.Windows.Forms {
    public struct ColorCollection {
        /// <summary>
        /// the Dark BG color
        /// </summary>
        public static Color FileBrowserBackColor = Color.FromArgb(165, 165, 165);
        /// <summary>
        /// Holds the same RGB as BackGround and DefaultMenuControl, but as a separate field, so
        /// reassigning one leaves the others unchanged.
        /// </summary>
        public static Color FileBrowserLightBackColor = Color.FromArgb(185, 185, 185);
        public static Color FileBrowserSelectedBackColor = Color.FromArgb(200, 200, 200);
        public static Color FileBrowserGrayText = Color.FromArgb(100, 100, 100);
        /// <summary>
        /// FromArgb(0, 0, 0) draws the same as Color.Black, but System.Drawing equality also
        /// compares known-color state, so this value does not compare equal to ButtonColor.
        /// </summary>
        public static Color FileBrowserNormalText = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// the Grey of the photowindow image
        /// </summary>
        public static Color PhotoWindowBackGround = Color.FromArgb(128, 128, 128);

        /// <summary>
        /// PreferencePagesBG
        /// </summary>
        public static Color PreferencesPageBackGround = Color.FromArgb(215, 215, 215);
        /// <summary>
        /// Darker than the 215 grey page background, so the line stays visible on it.
        /// </summary>
        public static Color PreferencesPageSplitline = Color.FromArgb(150, 150, 150);

        /// <summary>
        /// BackGround
        /// </summary>
        public static Color BackGround = Color.FromArgb(185, 185, 185);

        /// <summary>
        /// the Mov over controls
        /// </summary>            
        public static Color MenuSelected = Color.FromArgb(160, 160, 160);

        /// <summary>
        /// the Light BG color
        /// </summary>
        public static Color LightBackGround = Color.FromArgb(200, 200, 200);

        /// <summary>
        /// Active BackGround                    
        /// </summary>
        public static Color ActiveBackGround = Color.FromArgb(240, 240, 240);

        public static Color RollOverBackGround = Color.FromArgb(200, 200, 200);
        /// <summary>
        /// Same yellow as TextboxFocuedBackGround and FocusedEditListOutLine, so all highlight
        /// states share one accent.
        /// </summary>
        public static Color ActiveRollOverBackGround = Color.FromArgb(255, 215, 0); 
        public static Color InactiveBackGround = Color.FromArgb(220, 220, 220);

        /// <summary>
        /// Dialog Buttons
        /// </summary>        
        public static Color DialogButton = Color.FromArgb(206, 206, 206);

        /// <summary>
        /// TextBox FOCUS
        /// </summary>
        public static Color TextboxBackGround = Color.FromArgb(242, 242, 242);
        public static Color TextboxFocuedBackGround = Color.FromArgb(255, 215, 0);
       
        /// <summary>
        /// EmbossedButtonsSortbox
        /// </summary>
        public static Color SortButtonActive = Color.FromArgb(180, 180, 180);
        
        /// <summary>
        /// Brushes of Emboss encloser.(BACKCOLOR)
        /// </summary>
        public static Color EmbossUpLight = Color.FromArgb(225, 225, 225);
        /// <summary>
        /// The Up and Down pairs hold identical values, so raised and sunken frames differ only in
        /// which edges get the light and which get the dark color.
        /// </summary>
        public static Color EmbossUpDark = Color.FromArgb(80, 80, 80);
        public static Color EmbossDownLight = Color.FromArgb(225, 225, 225);
        public static Color EmbossDownDark = Color.FromArgb(80, 80, 80);

        /// <summary>
        /// Pens from the Brushes of emboss encloser.(BACKCOLOR)
        /// </summary>
        public static Pen PenEmbossUpLight = new Pen(EmbossUpLight, 1);
        /// <summary>
        /// Static initializers run in textual order, so these pens must stay below the emboss
        /// colors or they would be built from the default Color value. Color is a struct, so each
        /// pen keeps its own copy; reassigning EmbossUpDark later leaves PenEmbossUpDark unchanged.
        /// </summary>
        public static Pen PenEmbossUpDark = new Pen(EmbossUpDark, 1);
        public static Pen PenEmbossDownLight = new Pen(EmbossDownLight, 1);
        public static Pen PenEmbossDownDark = new Pen(EmbossDownDark, 1);

        /// <summary>
        /// Text colors TextFields
        /// </summary>
        public static Color PaletteText = Color.FromArgb(80, 80, 80);
        /// <summary>
        /// PaletteText and ShadowPaletteText are both 80 grey, while ShadowOfShadowPaletteText
        /// reuses the 225 emboss light tone.
        /// </summary>
        public static Color ShadowPaletteText = Color.FromArgb(80, 80, 80);
        public static Color LightShadowPaletteText = Color.FromArgb(102, 102, 102);
        public static Color ShadowOfShadowPaletteText = Color.FromArgb(225, 225, 225);

        /// <summary>
        /// Text color in Buttons
        /// </summary>
        public static Color ButtonColor = Color.Black;
        /// <summary>
        /// A greyer text color than the black ButtonColor, while ButtonColorDisabled at 135 is
        /// lighter again.
        /// </summary>
        public static Color ButtonColorDefault = Color.FromArgb(80, 80, 80);
        public static Color ButtonColorShadow = Color.FromArgb(200, 200, 200);
        public static Color ButtonColorDisabled = Color.FromArgb(135, 135, 135);

        /// <summary>
        /// ColorVersion
        /// </summary>
        public static Color EditListVersionText = Color.FromArgb(127, 127, 127);

        /// <summary>
        /// EditlistTrimmer colors
        /// </summary>
        public static Color DefaultMenuControl = Color.FromArgb(185, 185, 185);
        /// <summary>
        /// Each element comes as a Default, Selected and Focused triplet. The top lines brighten
        /// from 205 to 240 to 255, but the focused bottom line at 175 is darker than the selected
        /// one at 200.
        /// </summary>
        public static Color SelectedMenuControl = Color.FromArgb(215, 215, 215);
        public static Color FocusedMenuControl = Color.FromArgb(230, 230, 230);
        public static Color DefaultEditListTopLn = Color.FromArgb(205, 205, 205);
        public static Color SelectedEditListTopLn = Color.FromArgb(240, 240, 240);
        public static Color FocusedEditListTopLn = Color.FromArgb(255, 255, 255);
        public static Color DefaultEditListBottomLn = Color.FromArgb(170, 170, 170);
        public static Color SelectedEditListBottomLn = Color.FromArgb(200, 200, 200);
        public static Color FocusedEditListBottomLn = Color.FromArgb(175, 175, 175);
        /// <summary>
        /// Only the focused state has an outline color, and it uses the shared yellow accent.
        /// </summary>
        public static Color FocusedEditListOutLine = Color.FromArgb(255, 215, 0);
    }
}
