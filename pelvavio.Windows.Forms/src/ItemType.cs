namespace pelvavio.Windows.Forms
{
    /// <summary>
    /// Kind of a CheckableListItem.
    /// </summary>
    public enum ItemType
    {
    }
}
