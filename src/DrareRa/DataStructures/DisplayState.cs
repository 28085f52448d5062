namespace DrareRa.DataStructures
{
    /// <summary>
    /// What a stage display shows.
    /// </summary>
    public enum DisplayState
    {
        Lyrics,
    }
}
