namespace DrareRa.DataStructures
{
    /// <summary>
    /// How an element leaves the display.
    /// </summary>
    public enum TransitionType
    {
        Slide,
    }
}
