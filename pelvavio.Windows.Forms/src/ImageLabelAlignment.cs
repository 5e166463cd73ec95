namespace pelvavio.Windows.Forms
{
    /// <summary>
    /// Where ImageLabel draws its image.
    /// </summary>
    public enum ImageLabelAlignment
    {
        IMAGEALIGN_CENTER,
        IMAGEALIGN_LEFT,
        IMAGEALIGN_RIGHT,
        IMAGEALIGN_TOP,
        IMAGEALIGN_BOTTOM,
        IMAGEALIGN_SCALE_KEEP_RATIO
    }
}
