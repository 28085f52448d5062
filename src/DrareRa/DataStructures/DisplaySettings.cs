namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The settings of a display; it has no members, because nothing reads one.
    /// </summary>
    [Serializable]
    public class DisplaySettings
    {
    }
}
