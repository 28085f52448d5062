namespace DrareRa.DataStructures
{
    using System;

    /// <summary>
    /// The logo to show: a named logo, or the encoded image in <see cref="Image"/>.
    /// </summary>
    [Serializable]
    public class SetLogoArgs : EventArgs
    {
        public SetLogoArgs(string name, ImageFillType fillType)
        {
            this.Name = name;
            this.FillType = fillType;
        }

        public string Name { get; }

        public ImageFillType FillType { get; }

        /// <summary>
        /// Gets or sets the logo's encoded image; null for a named logo.
        /// </summary>
        public byte[] Image { get; set; }
    }
}
