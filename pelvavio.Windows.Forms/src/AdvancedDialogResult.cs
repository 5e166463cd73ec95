namespace pelvavio.Windows.Forms
{
    /// <summary>
    /// Button result of MessageBoxRadio: the DialogResult number shifted above the low byte, so
    /// the 1-based index of the checked radio can be ORed into the low bits.
    /// </summary>
    public enum AdvancedDialogResult
    {
        None = 0,
        OK = 1 << 8,
        Cancel = 2 << 8,
        Abort = 3 << 8,
        Retry = 4 << 8,
        Ignore = 5 << 8,
        Yes = 6 << 8,
        No = 7 << 8
    }
}
