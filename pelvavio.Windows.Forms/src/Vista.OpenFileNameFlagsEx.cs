namespace pelvavio.Windows.Forms
{
    internal class OpenFileNameFlagsEx
    {
        /// <summary>
        /// Goes in the separate extended flags field, not the main Flags value.
        /// </summary>
        public const int NoPlacesBar = 0x00000001;
        // Windows Vista and above:  Causes the dialog box not to display the
        // places bar if the dialog box is displaying in the old-style format. 
    }
}
