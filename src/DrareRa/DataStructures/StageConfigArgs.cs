namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The arguments that configure a stage display.
    /// </summary>
    [Serializable]
    public class StageConfigArgs : EventArgs
    {
        public StageConfigArgs(StageConfig config)
        {
            this.Config = config;
        }

        public StageConfig Config { get; }

        public DisplayType Type { get; set; }
    }
}
