namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The state a stage display changes to, over <see cref="Duration"/> seconds.
    /// </summary>
    [Serializable]
    public class SetDisplayStateArgs : EventArgs
    {
        public SetDisplayStateArgs(DisplayState state, int duration)
        {
            this.State = state;
            this.Duration = duration;
        }

        public DisplayState State { get; }

        public int Duration { get; }
    }
}
