/*
 * Holds shared layout measurements for the forms code: sizes, indents and spacings for twirlers,
 * combo boxes, the edit list, its new-step buttons and the edit window. Each is a public static
 * int rather than a const, so any code can change a value at runtime and every later reader sees
 * the new one.
 */
namespace pelvavio.Windows.Forms {
    public class Constants {
        public static int TWIRLERWIDTH = 16;
        public static int TWIRLERHEIGHT = 16;
        public static int COMBOBOXWIDTH = 16;
        public static int COMBOBOXHEIGHT = 16;

        public static int EDITLISTSTEPTEXTINDENT = 16;
        public static int EDITLISTSUBSTEPINDENT = 16;
        public static int EDITLISTSTEPHEIGHT = 25;

        /// <summary>
        /// The new-step button has a separate width for English and for French, while both heights
        /// are 24.
        /// </summary>
        public static int ENGLISHNEWSTEPBUTTONWIDTH = 78;
        public static int ENGLISHNEWSTEPBUTTONHEIGHT = 24;
        public static int FRENCHNEWSTEPBUTTONWIDTH = 94;
        public static int FRENCHNEWSTEPBUTTONHEIGHT = 24;
        public static int NEWSTEPBUTTONRIGHTSPACING = 11;
        public static int NEWSTEPBUTTONBOTTOMSPACING = 7;

        public static int BUTTONWIDTH = 32;
        public static int BUTTONHEIGHT = 24;
        public static int BUTTONSPACING = 5;
        public static int OPACITYFEATHERRIGHTINDENT = 66;

        public static int INTERCONTROLSPACING = 2;
        public static int RIGHTCONTROLSPACING = 5;
        public static int TOPCONTROLSPACING = 4;

        public static int EDITLISTWINDOWCONTENTSTARTY = 16; // includes spacing with list
        public static int EDITLISTWINDOWCONTENTENDY = 45;
        public static int EDITWINDOWWIDTH = 306;
        public static int EDITTITLEBARWIDTH = 18;
        public static int DEKORATIONWIDTH = 18;
    }
}
