/*
 * Acts as a control panel over loopback against Server and UDPResponder, and checks that
 * ConnectionInformation's address belongs to this computer. The TCP test follows the wire order:
 * the server writes the screen area as two doubles on each accept and on each ScreenArea set, and
 * the panel sends a string command followed by a BinaryFormatter object.
 */
namespace DrareRa.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;
    using System.Windows;
    using DrareRa.DataStructures;
    using DrareRa.RemoteDisplayController;
    using Xunit;

    /// <summary>
    /// Tests of the wire, with a control panel over loopback.
    /// </summary>
    public class NetworkTests
    {
        [Fact]
        public void ServerRaisesEachCommandAndSendsTheScreenArea()
        {
            // Listening on port 0 lets the system choose a free port, which is read back and then
            // released for the server to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // With no client connected, setting ScreenArea here writes nothing, because
            // WriteScreenArea skips a null client; the value is still sent when the panel is
            // accepted.
            Server server = new Server(port) { ScreenArea = new Size(800, 600) };
            SetLogoArgs logo = null;
            ManualResetEvent hidden = new ManualResetEvent(false), disconnected = new ManualResetEvent(false);
            // The arguments are kept only when the sender is the server itself, so a wrong sender
            // leaves logo null and the test fails.
            server.SetLogoEvent += (sender, args) => logo = sender == server ? args : null;
            server.HideAllAlertBarsEvent += (sender, args) => hidden.Set();
            server.Disconnected += (sender, args) => disconnected.Set();

            TcpClient panel = new TcpClient();
            panel.Connect(IPAddress.Loopback, port);
            BinaryReader reader = new BinaryReader(panel.GetStream());
            BinaryWriter writer = new BinaryWriter(panel.GetStream());
            // Each dimension arrives as an eight-byte double because Size's Width and Height are
            // doubles.
            Assert.Equal(new[] { 800d, 600d }, new[] { reader.ReadDouble(), reader.ReadDouble() });

            writer.Write("SetLogo");
            new BinaryFormatter().Serialize(panel.GetStream(), new SetLogoArgs("Church", ImageFillType.Tile) { Image = new byte[] { 1, 2, 3 } });
            writer.Write("HideAllAlertBars");
            new BinaryFormatter().Serialize(panel.GetStream(), EventArgs.Empty);
            // One thread reads and raises the commands in order, so once HideAllAlertBars has
            // fired, SetLogo has been raised too.
            Assert.True(hidden.WaitOne(5000));
            Assert.Equal("Church", logo.Name);
            Assert.Equal(new byte[] { 1, 2, 3 }, logo.Image);

            server.ScreenArea = new Size(1024, 768);
            Assert.Equal(new[] { 1024d, 768d }, new[] { reader.ReadDouble(), reader.ReadDouble() });
            panel.Close();
            // Closing the panel makes the server's read throw, so Listen clears the client and
            // raises Disconnected.
            Assert.True(disconnected.WaitOne(5000));

            // The server waits for the next panel, and StopListening closes that panel's connection.
            panel = new TcpClient();
            panel.Connect(IPAddress.Loopback, port);
            reader = new BinaryReader(panel.GetStream());
            // The second panel gets 1024 by 768 because the server keeps screenArea across
            // connections.
            Assert.Equal(1024d, reader.ReadDouble());
            reader.ReadDouble();
            server.StopListening();
            panel.ReceiveTimeout = 5000;
            // StopListening closes the server's end, so the read returns 0 at end of stream; the
            // timeout turns a hang into a failure.
            Assert.Equal(0, panel.GetStream().Read(new byte[1], 0, 1));
        }

        [Fact]
        public void ResponderAnswersWithTheServerPortAndScreenArea()
        {
            UdpClient panel = new UdpClient(0);
            UdpClient probe = new UdpClient(0);
            int port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            probe.Close();

            UDPResponder responder = new UDPResponder(port) { ServerPort = 15001, ScreenArea = new Size(640, 480) };
            panel.Client.ReceiveTimeout = 5000;
            panel.Send(new byte[1], 1, new IPEndPoint(IPAddress.Loopback, port));
            IPEndPoint from = null;
            BinaryReader reader = new BinaryReader(new MemoryStream(panel.Receive(ref from)));
            responder.Close();
            Assert.Equal(15001, reader.ReadInt32());
            Assert.Equal(new[] { 640d, 480d }, new[] { reader.ReadDouble(), reader.ReadDouble() });
        }

        [Fact]
        public void IpAddressIsAnIPv4AddressOfThisComputer()
        {
            byte[] address = ConnectionInformation.IpAddress;
            Assert.Equal(4, address.Length);

            // Only an address of this computer can be bound.
            TcpListener listener = new TcpListener(new IPAddress(address), 0);
            listener.Start();
            listener.Stop();
        }
    }
}
