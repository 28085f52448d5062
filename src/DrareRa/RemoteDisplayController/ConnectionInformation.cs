namespace DrareRa.RemoteDisplayController
{
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;

    /// <summary>
    /// What a control panel needs to reach this computer.
    /// </summary>
    public static class ConnectionInformation
    {
        /// <summary>
        /// Gets the IPv4 address of the first up, non-loopback interface; loopback where there is none.
        /// </summary>
        public static byte[] IpAddress
        {
            get
            {
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        foreach (UnicastIPAddressInformation address in networkInterface.GetIPProperties().UnicastAddresses)
                        {
                            if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                return address.Address.GetAddressBytes();
                            }
                        }
                    }
                }

                return IPAddress.Loopback.GetAddressBytes();
            }
        }
    }
}
