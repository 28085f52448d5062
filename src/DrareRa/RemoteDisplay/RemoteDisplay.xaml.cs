namespace DrareRa.RemoteDisplay
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using DrareRa.DataStructures;
    using DrareRa.Logging;
    using DrareRa.RemoteDisplayController;
    using DrareRa.ScreenController;

    /// <summary>
    /// Interaction logic for RemoteDisplay.xaml.
    /// </summary>
    public partial class RemoteDisplay : Window
    {
        /// <summary>
        /// The boolean of whether the system should temporarily close.
        /// </summary>
        private bool close;

        /// <summary>
        /// The display that this window shows.
        /// </summary>
        private StageDisplay display;

        /// <summary>
        /// The networking information class for the server.
        /// </summary>
        private Server server;

        /// <summary>
        /// The networking information class for the UDP Responder.
        /// </summary>
        private UDPResponder responder;

        /// <summary>
        /// The settings for the server.
        /// </summary>
        private RemoteDisplaySettings settings;

        /// <summary>
        /// The temporary state of the <see cref="RemoteDisplay"/> window.
        /// </summary>
        private WindowState fullScreen_tempState;

        /// <summary>
        /// The temporary style of the <see cref="RemoteDisplay"/> window.
        /// </summary>
        private WindowStyle fullScreen_tempStyle;

        /// <summary>
        /// The bool that will specify if the <see cref="RemoteDisplay"/> window is full screen.
        /// </summary>
        private bool isFullScreen;

        public RemoteDisplay()
        {
            this.InitializeComponent();

            this.display = new StageDisplay(false);
            this.Displays.Children.Clear();
            this.Displays.Children.Add(this.display);

            // The handler is attached before the server exists; a size change raised before
            // ResetServer runs would find this.server null.
            this.display.SizeChanged += this.Display_SizeChanged;

            // The display is configured here and again inside ResetDisplay; the first call is
            // repeated by the second, so either one alone fixes the configuration.
            this.display.ConfigureStageDisplay(this, new StageConfigArgs(StageConfig.DuplicatePresentationDisplay) { Type = DisplayType.Remote });
            // ResetDisplay reads ActualWidth and ActualHeight, which are still zero while the
            // constructor runs, so it first runs once the window has loaded.
            this.Loaded += (sender, e) => this.ResetDisplay();

            this.isFullScreen = false;

            this.loadSettings();

            // The UDP responder is created once on a fixed port and kept for the window's
            // lifetime; only the server is rebuilt when the settings change.
            this.responder = new UDPResponder(15000);
            // This must run after loadSettings, because the server is built from settings.CommPort
            // and a null settings object would throw here.
            this.ResetServer();
        }

        /// <summary>
        /// Puts the display back to its startup state: remote duplicate configuration, current
        /// window size, default tiled logo, lyrics state and two-unit slide transitions. It is also
        /// used when a controller disconnects.
        /// </summary>
        private void ResetDisplay()
        {
            this.display.ConfigureStageDisplay(this, new StageConfigArgs(StageConfig.DuplicatePresentationDisplay) { Type = DisplayType.Remote });
            this.display.SetPresentationDisplaySize(this, new SetPresentationDisplayScreenArgs((int)this.ActualWidth, (int)this.ActualHeight));

            this.display.SetLogo(this, new SetLogoArgs("Default", ImageFillType.Tile));
            this.display.SetDisplayState(this, new SetDisplayStateArgs(DisplayState.Lyrics, 2));
            this.display.ApplySettings(this, new ApplySettingsArgs(this.display.Type, new DisplaySettings(), new TransitionSettings() { Duration = 2, TransitionOutBack = TransitionType.Slide, TransitionOutFore = TransitionType.Slide }));
        }

        /// <summary>
        /// OnClosing of the window I will close all the networking information.
        /// </summary>
        /// <param name="sender"><see cref="object"/> that sent the event for closing.</param>
        /// <param name="e"><see cref="System.ComponentModel.CancelEventArgs"/> those arguments associated with the event of closing.</param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.server.StopListening();
            this.responder.Close();
        }

        /// <summary>
        /// Resets the server based off of the new settings.
        /// </summary>
        private void ResetServer()
        {
            // Only the old server is stopped; its event handlers stay attached to that object and
            // are not reused.
            if (this.server != null)
            {
                this.server.StopListening();
            }

            this.server = new Server(this.settings.CommPort);
            this.server.ApplySettingsEvent += this.onDisplaySettingsRecieved;
            this.server.RefreshDisplayEvent += this.onRefreshDisplayEvent;
            this.server.SetDisplayStateEvent += this.onSetDisplayState;
            this.server.SetLogoEvent += this.onSetLogo;
            this.server.SetMarginsEvent += this.onSetMargins;
            this.server.SetPresentationDisplayScreenEvent += this.onSetPresentationDisplayScreen;
            this.server.ConfigureStageDisplayEvent += this.onConfigureStageDisplay;
            this.server.DisplayAlertEvent += this.onDisplayAlert;
            this.server.HideAllAlertBarsEvent += this.onHideAllAlertBars;

            this.server.Disconnected += this.onServerDisconnected;
            // The server and responder start with the display's current render size and are kept
            // in step by Display_SizeChanged.
            this.server.ScreenArea = this.display.RenderSize;

            // The responder keeps its own port and only advertises the server's port, so changing
            // CommPort never moves the responder.
            this.responder.ServerPort = this.settings.CommPort;
            this.responder.ScreenArea = this.display.RenderSize;
        }

        /// <summary>
        /// Handles the hide for alert bars.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private void onHideAllAlertBars(object sender, EventArgs e)
        {
            // Server events arrive off the UI thread, so each handler marshals its work onto the
            // display's dispatcher; Invoke blocks the network thread until the UI has finished.
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.HideAllAlertBars(sender, e);
                    }));
        }

        /// <summary>
        /// Handles the display alert for the display.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="args">The arguments for the event.</param>
        private void onDisplayAlert(object sender, DisplayAlertArgs args)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.DisplayAlert(sender, args);
                    }));
        }

        /// <summary>
        /// When the server disconnected reset the presentation display.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private void onServerDisconnected(object sender, EventArgs e)
        {
            // Uses the window's dispatcher rather than the display's, because ResetDisplay also
            // reads the window's size.
            this.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.ResetDisplay();
                    }));
        }

        /// <summary>
        /// Handles the display settings that were commited on the control panel.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private void onDisplaySettingsRecieved(object sender, ApplySettingsArgs e)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.ApplySettings(sender, e);
                    }));
        }

        /// <summary>
        /// Handles the display presentation settings arguments that were sent to apply.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="args">The arguments for the event.</param>
        private void onSetPresentationDisplayScreen(object sender, SetPresentationDisplayScreenArgs args)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.SetPresentationDisplaySize(sender, args);
                    }));
        }

        /// <summary>
        /// Sets the margins for the <see cref="RemoteDisplay"/> window.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args"><see cref="SetMarginsArgs"/> arguments for the event.</param>
        private void onSetMargins(object sender, SetMarginsArgs args)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.SetMargins(sender, args);
                    }));
        }

        /// <summary>
        /// Sets the logo for the <see cref="RemoteDisplay"/> window.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args"><see cref="SetLogoArgs"/> arguments for the event.</param>
        private void onSetLogo(object sender, SetLogoArgs args)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        // A logo sent with image data is applied directly with its fill type;
                        // otherwise the arguments are passed on unchanged.
                        if (args.Image != null)
                        {
                            this.display.SetLogo(args.Image, args.FillType);
                        }
                        else
                        {
                            this.display.SetLogo(sender, args);
                        }
                    }));
        }

        /// <summary>
        /// Sets the display state for the <see cref="RemoteDisplay"/> window.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args"><see cref="SetDisplayStateArgs"/> arguments for the event.</param>
        private void onSetDisplayState(object sender, SetDisplayStateArgs args)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.SetDisplayState(sender, args);
                    }));
        }

        /// <summary>
        /// Refresh the display for the <see cref="RemoteDisplay"/> window.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args"><see cref="EventArgs"/> arguments for the event.</param>
        private void onRefreshDisplayEvent(object sender, EventArgs args)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.RefreshDisplay();
                    }));
        }

        /// <summary>
        /// Configures the stage for the <see cref="RemoteDisplay"/> window.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args"><see cref="StageConfigArgs"/> arguments for the event.</param>
        private void onConfigureStageDisplay(object sender, StageConfigArgs args)
        {
            this.display.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.display.ConfigureStageDisplay(sender, args);
                    }));
        }

        /// <summary>
        /// Window_KeyDown was used for the ESC key so that when in fullscreen mode the ESC key would exit full screen.
        /// </summary>
        /// <param name="sender"><see cref="object"/> that was that sent the event</param>
        /// <param name="e"><see cref="KeyEventArgs"/> that were the arguments of key down event</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape only leaves full screen; ExitFullScreen does nothing when the window is
            // already windowed.
            if (e.Key == Key.Escape)
            {
                this.ExitFullScreen();
                // The handler is bound to both PreviewKeyDown and PreviewKeyUp, so it runs twice
                // per key press; the second call is harmless because the flag is already cleared.
                e.Handled = true;
            }
        }

        /// <summary>
        /// HideScreenCommandExecuted toggles between full screen and windowed mode when the command is executed.
        /// </summary>
        /// <param name="sender"><see cref="object"/> that was that sent the event</param>
        /// <param name="e"><see cref="ExecutedRoutedEventArgs"/> arguments of the command event</param>
        private void HideScreenCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.isFullScreen)
            {
                this.ExitFullScreen();
            }
            else
            {
                this.EnterFullScreen();
            }
        }

        /// <summary>
        /// ExitFullScreen exits full screen moves the window back to the state and style that it was in.
        /// </summary>
        private void ExitFullScreen()
        {
            if (this.isFullScreen)
            {
                // Style is restored before state, so the borders come back before the window
                // leaves the maximized state.
                this.WindowStyle = this.fullScreen_tempStyle;
                this.WindowState = this.fullScreen_tempState;

                this.isFullScreen = false;

                this.MenuBar.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// EnterFullScreen Enters the full screen mode sets the style to none and maximizes the window to take up the entire screen.
        /// </summary>
        private void EnterFullScreen()
        {
            if (!this.isFullScreen)
            {
                // The previous state and style are saved only on entry, so repeated calls cannot
                // overwrite them with the full-screen values.
                this.isFullScreen = true;
                this.fullScreen_tempState = this.WindowState;
                this.fullScreen_tempStyle = this.WindowStyle;

                // Style is set before state so the window drops its chrome first and then
                // maximizes over the whole screen, taskbar included.
                this.WindowStyle = WindowStyle.None;
                this.WindowState = System.Windows.WindowState.Maximized;

                this.MenuBar.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// MenuItem_Click handles the call from the menu item click and will determine if it will exit full screen or if it will enter full screen.
        /// </summary>
        /// <param name="sender"><see cref="object"/> that was that sent the event</param>
        /// <param name="e"><see cref="RoutedEventArgs"/> arguments of the click event</param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.isFullScreen)
            {
                this.ExitFullScreen();
            }
            else
            {
                this.EnterFullScreen();
            }
        }

        private void Display_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both must be updated together so the server and the responder report the same screen
            // area.
            this.server.ScreenArea = this.display.RenderSize;
            this.responder.ScreenArea = this.display.RenderSize;
        }

        private void menu_config_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits the same settings object it is given, so closing it without saving
            // still leaves settings unchanged and only restarts the server.
            ConfigWindow newConfig = new ConfigWindow(this.settings);
            newConfig.ShowDialog();
            this.settings = newConfig.Settings;
            // The server is restarted before saving, so a failed save still leaves the new port in
            // use for this session.
            this.ResetServer();
            this.saveSettings();
        }

        private void menu_about_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(this, this.Title + " " + Assembly.GetExecutingAssembly().GetName().Version, "About");
        }

        /// <summary>
        /// Load the settings for the <see cref="RemoteDisplay"/>.
        /// </summary>
        private void loadSettings()
        {
            try
            {
                // Called only for its side effect: it throws if the program directory cannot be
                // read, and that sends control to the outer catch, which falls back to defaults.
                Directory.GetAccessControl(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(RemoteDisplaySettings));
                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\remote-settings.xml"))
                {
                    try
                    {
                        using (FileStream stream = new FileStream(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\remote-settings.xml", FileMode.Open))
                        {
                            // CheckCharacters is off so characters that are invalid in XML do not
                            // fail the read.
                            System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream, new System.Xml.XmlReaderSettings() { CheckCharacters = false });
                            this.settings = (RemoteDisplaySettings)serializer.Deserialize(reader);
                        }

                        // A deserialized file can lack members, so nulls are filled and defaults
                        // added before the settings are used.
                        this.settings.CheckForNulls();
                        this.settings.AddDefaults();
                        return;
                    }
                    catch (Exception e)
                    {
                        // Only parse failures move the file aside as remote-settings-corrupt.xml,
                        // replacing any older copy, so the next start does not fail on it again.
                        // Other errors are rethrown to the outer catch.
                        if (e is InvalidOperationException || e is System.Xml.XmlException)
                        {
                            if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\remote-settings-corrupt.xml"))
                            {
                                File.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\remote-settings-corrupt.xml");
                            }

                            File.Move(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\remote-settings.xml", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\remote-settings-corrupt.xml");
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and then falls through to fresh default settings; loading
                // never leaves settings null.
                Logger.WriteLog(Logger.LogLevel.Severe, "Could not load remote display settings\n" + ex.Message);
            }

            this.settings = new RemoteDisplaySettings();
            this.settings.AddDefaults();
        }

        /// <summary>
        /// Save the settings for the <see cref="RemoteDisplay"/>.
        /// </summary>
        private void saveSettings()
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(RemoteDisplaySettings));
            // This overwrites remote-settings.xml in the program directory. If serialization
            // throws, the writer is left open.
            TextWriter textWriter = new StreamWriter(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\remote-settings.xml");
            serializer.Serialize(textWriter, this.settings);
            textWriter.Close();
        }

        private void applySettings()
        {
        }
    }
}
