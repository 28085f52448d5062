namespace DrareRa.RemoteDisplayController
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Windows;

    /// <summary>
    /// Answers each control panel's discovery datagram with the server's port and the screen area.
    /// </summary>
    public class UDPResponder
    {
        /// <summary>
        /// The socket bound to the responder's port.
        /// </summary>
        private readonly UdpClient socket;

        public UDPResponder(int port)
        {
            this.socket = new UdpClient(port);
            new Thread(this.Respond) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Gets or sets the TCP port of the server that the responder advertises.
        /// </summary>
        public int ServerPort { get; set; }

        /// <summary>
        /// Gets or sets the size of the display that the responder advertises.
        /// </summary>
        public Size ScreenArea { get; set; }

        /// <summary>
        /// Closes the socket, which ends the responder's thread.
        /// </summary>
        public void Close()
        {
            this.socket.Close();
        }

        private void Respond()
        {
            // Closing the socket sets its Client to null; any other socket error, such as a
            // panel that went before the answer reached it, leaves the responder listening.
            while (this.socket.Client != null)
            {
                try
                {
                    IPEndPoint sender = null;
                    this.socket.Receive(ref sender);
                    MemoryStream answer = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(answer);
                    writer.Write(this.ServerPort);
                    writer.Write(this.ScreenArea.Width);
                    writer.Write(this.ScreenArea.Height);
                    this.socket.Send(answer.ToArray(), (int)answer.Length, sender);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
