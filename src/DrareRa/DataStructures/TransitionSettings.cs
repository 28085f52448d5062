namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// How elements leave a display.
    /// </summary>
    [Serializable]
    public class TransitionSettings
    {
        /// <summary>
        /// Gets or sets the length of a transition, in seconds.
        /// </summary>
        public int Duration { get; set; }

        public TransitionType TransitionOutBack { get; set; }

        public TransitionType TransitionOutFore { get; set; }
    }
}
