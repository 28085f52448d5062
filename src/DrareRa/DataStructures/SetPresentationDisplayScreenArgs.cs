namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The size of the presentation display, in pixels.
    /// </summary>
    [Serializable]
    public class SetPresentationDisplayScreenArgs : EventArgs
    {
        public SetPresentationDisplayScreenArgs(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }
}
