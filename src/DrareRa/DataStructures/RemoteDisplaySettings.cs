namespace DrareRa.DataStructures
{
    /// <summary>
    /// The settings of the remote display, kept as remote-settings.xml.
    /// </summary>
    public class RemoteDisplaySettings
    {
        /// <summary>
        /// Gets or sets the TCP port that the server listens on.
        /// </summary>
        public int CommPort { get; set; }

        /// <summary>
        /// Fills the members that a read file left null; <see cref="CommPort"/> cannot be null.
        /// </summary>
        public void CheckForNulls()
        {
        }

        /// <summary>
        /// Gives <see cref="CommPort"/> its default, 15001, where it is 0: absent from the file.
        /// </summary>
        public void AddDefaults()
        {
            if (this.CommPort == 0)
            {
                this.CommPort = 15001;
            }
        }
    }
}
