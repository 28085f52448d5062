namespace DrareRa.DataStructures
{
    /// <summary>
    /// The kind of display.
    /// </summary>
    public enum DisplayType
    {
        Remote,
    }
}
