namespace DrareRa.RemoteDisplayController
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;
    using System.Windows;
    using DrareRa.DataStructures;

    /// <summary>
    /// Takes the commands of one control panel at a time over TCP and raises them as events.
    /// </summary>
    public class Server
    {
        /// <summary>
        /// The listener on the server's port, on all local addresses.
        /// </summary>
        private readonly TcpListener listener;

        /// <summary>
        /// Guards <see cref="client"/> and the writes to it.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// The connected control panel, or null.
        /// </summary>
        private TcpClient client;

        /// <summary>
        /// The size of the display, sent to each control panel.
        /// </summary>
        private Size screenArea;

        public Server(int port)
        {
            this.listener = new TcpListener(IPAddress.Any, port);
            this.listener.Start();
            new Thread(this.Listen) { IsBackground = true }.Start();
        }

        public event EventHandler<ApplySettingsArgs> ApplySettingsEvent;

        public event EventHandler RefreshDisplayEvent;

        public event EventHandler<SetDisplayStateArgs> SetDisplayStateEvent;

        public event EventHandler<SetLogoArgs> SetLogoEvent;

        public event EventHandler<SetMarginsArgs> SetMarginsEvent;

        public event EventHandler<SetPresentationDisplayScreenArgs> SetPresentationDisplayScreenEvent;

        public event EventHandler<StageConfigArgs> ConfigureStageDisplayEvent;

        public event EventHandler<DisplayAlertArgs> DisplayAlertEvent;

        public event EventHandler HideAllAlertBarsEvent;

        public event EventHandler Disconnected;

        /// <summary>
        /// Gets or sets the size of the display; setting it sends it to the connected control panel.
        /// </summary>
        public Size ScreenArea
        {
            get
            {
                return this.screenArea;
            }

            set
            {
                lock (this.sync)
                {
                    this.screenArea = value;
                    try
                    {
                        this.WriteScreenArea();
                    }
                    catch (Exception)
                    {
                        // The panel has gone or the server was stopped; the listening thread ends
                        // the connection.
                    }
                }
            }
        }

        /// <summary>
        /// Stops listening and closes the connection, without waiting for the listening thread.
        /// </summary>
        public void StopListening()
        {
            this.listener.Stop();
            lock (this.sync)
            {
                this.client?.Close();
            }
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient accepted;
                try
                {
                    accepted = this.listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }

                try
                {
                    lock (this.sync)
                    {
                        this.client = accepted;
                        this.WriteScreenArea();
                    }

                    this.ReadCommands(new BinaryReader(accepted.GetStream()));
                }
                catch (Exception)
                {
                    // The panel closed the connection, sent what could not be read, or the server
                    // was stopped.
                }

                lock (this.sync)
                {
                    this.client = null;
                    accepted.Close();
                }

                this.Disconnected?.Invoke(this, EventArgs.Empty);
            }
        }

        private void WriteScreenArea()
        {
            if (this.client != null)
            {
                BinaryWriter writer = new BinaryWriter(this.client.GetStream());
                writer.Write(this.screenArea.Width);
                writer.Write(this.screenArea.Height);
                writer.Flush();
            }
        }

        private void ReadCommands(BinaryReader reader)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            while (true)
            {
                string command = reader.ReadString();
                object args = formatter.Deserialize(reader.BaseStream);
                switch (command)
                {
                    case "ApplySettings":
                        this.ApplySettingsEvent?.Invoke(this, (ApplySettingsArgs)args);
                        break;
                    case "RefreshDisplay":
                        this.RefreshDisplayEvent?.Invoke(this, (EventArgs)args);
                        break;
                    case "SetDisplayState":
                        this.SetDisplayStateEvent?.Invoke(this, (SetDisplayStateArgs)args);
                        break;
                    case "SetLogo":
                        this.SetLogoEvent?.Invoke(this, (SetLogoArgs)args);
                        break;
                    case "SetMargins":
                        this.SetMarginsEvent?.Invoke(this, (SetMarginsArgs)args);
                        break;
                    case "SetPresentationDisplayScreen":
                        this.SetPresentationDisplayScreenEvent?.Invoke(this, (SetPresentationDisplayScreenArgs)args);
                        break;
                    case "ConfigureStageDisplay":
                        this.ConfigureStageDisplayEvent?.Invoke(this, (StageConfigArgs)args);
                        break;
                    case "DisplayAlert":
                        this.DisplayAlertEvent?.Invoke(this, (DisplayAlertArgs)args);
                        break;
                    case "HideAllAlertBars":
                        this.HideAllAlertBarsEvent?.Invoke(this, (EventArgs)args);
                        break;
                }
            }
        }
    }
}
