namespace DrareRa.DataStructures
{
    /// <summary>
    /// How an image fills its area.
    /// </summary>
    public enum ImageFillType
    {
        Tile,
    }
}
