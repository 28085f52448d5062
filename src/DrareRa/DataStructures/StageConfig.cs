namespace DrareRa.DataStructures
{
    /// <summary>
    /// How a stage display is configured.
    /// </summary>
    public enum StageConfig
    {
        DuplicatePresentationDisplay,
    }
}
