namespace DrareRa.RemoteDisplay
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DrareRa.DataStructures;
    using DrareRa.RemoteDisplay.Properties;
    using DrareRa.RemoteDisplayController;

    /// <summary>
    /// Interaction logic for Config.xaml.
    /// </summary>
    public partial class ConfigWindow : Window
    {
        /// <summary>
        /// Gets the settings from the user selections.
        /// </summary>
        public RemoteDisplaySettings Settings;

        public ConfigWindow(RemoteDisplaySettings settings)
        {
            try
            {
                this.InitializeComponent();
                this.Settings = settings;
                // Shows the local address for the operator; the field is read-only and is never
                // saved back.
                this.txtBx_IPAddress.Text = new System.Net.IPAddress(ConnectionInformation.IpAddress).ToString();
                this.txtBx_serverPort.Text = settings.CommPort.ToString();
            }
            catch (Exception e)
            {
                // Any failure during setup is shown in a message box and the dialog still opens,
                // possibly with empty fields.
                MessageBox.Show(e.ToString());
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // Empty or non-numeric text keeps the dialog open; the port range is not checked here.
            int port;
            if (int.TryParse(this.txtBx_serverPort.Text, out port))
            {
                this.Settings.CommPort = port;
                this.Close();
            }
        }
    }
}
