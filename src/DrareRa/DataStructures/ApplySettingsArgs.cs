/*
 * Carries a display type with its display and transition settings from the server's ApplySettings
 * command to its handlers, such as StageDisplay.ApplySettings, which keeps only the transition
 * settings; it is serializable so BinaryFormatter can read it from the stream.
 */
namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The settings that a control panel applies to a display.
    /// </summary>
    [Serializable]
    public class ApplySettingsArgs : EventArgs
    {
        public ApplySettingsArgs(DisplayType type, DisplaySettings displaySettings, TransitionSettings transitionSettings)
        {
            this.Type = type;
            this.DisplaySettings = displaySettings;
            this.TransitionSettings = transitionSettings;
        }

        public DisplayType Type { get; }

        public DisplaySettings DisplaySettings { get; }

        public TransitionSettings TransitionSettings { get; }
    }
}
