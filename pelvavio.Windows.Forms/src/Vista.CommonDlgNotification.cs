/*
 * Common-dialog notification codes counting down from First: InitDone equals First and each later
 * code is one lower, so IncludeItem is First minus 7.
 */
namespace pelvavio.Windows.Forms
{
    internal class CommonDlgNotification
    {

        private const uint First = 0xfffffda7;
        public const uint InitDone = First - 0;
        public const uint SelChange = First - 1;
        public const uint FolderChange = First - 2;
        public const uint ShareViolation = First - 3;
        public const uint Help = First - 4;
        public const uint FileOk = First - 5;
        public const uint TypeChange = First - 6;
        public const uint IncludeItem = First - 7;

    }
}
