namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The text of an alert bar.
    /// </summary>
    [Serializable]
    public class DisplayAlertArgs : EventArgs
    {
        public DisplayAlertArgs(string text)
        {
            this.Text = text;
        }

        public string Text { get; }
    }
}
