namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The margins of a display's foreground, in surface pixels.
    /// </summary>
    [Serializable]
    public class SetMarginsArgs : EventArgs
    {
        public SetMarginsArgs(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public int Left { get; }

        public int Top { get; }

        public int Right { get; }

        public int Bottom { get; }
    }
}
