namespace DrareRa.ScreenController
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using DrareRa.DataStructures;

    /// <summary>
    /// A stage display: a surface the size of the presentation display, scaled to fit, with the logo
    /// under a foreground of alert bars.
    /// </summary>
    public class StageDisplay : Viewbox
    {
        /// <summary>
        /// Whether every change applies at once, without transitions.
        /// </summary>
        private readonly bool isPreview;

        /// <summary>
        /// The surface, sized to the presentation display.
        /// </summary>
        private readonly Grid surface = new Grid() { ClipToBounds = true };

        /// <summary>
        /// The foreground: a panel at the top with one bar per alert.
        /// </summary>
        private readonly StackPanel foreground = new StackPanel() { VerticalAlignment = VerticalAlignment.Top, Visibility = Visibility.Hidden };

        /// <summary>
        /// The element filled with the logo, or null.
        /// </summary>
        private Border logo;

        /// <summary>
        /// The transitions that changes use.
        /// </summary>
        private TransitionSettings transitionSettings = new TransitionSettings();

        public StageDisplay(bool isPreview)
        {
            this.isPreview = isPreview;
            this.surface.Children.Add(this.foreground);
            this.Child = this.surface;
        }

        /// <summary>
        /// Gets the kind of display, set by <see cref="ConfigureStageDisplay"/>.
        /// </summary>
        public DisplayType Type { get; private set; }

        public void ConfigureStageDisplay(object sender, StageConfigArgs args)
        {
            this.Type = args.Type;
        }

        public void SetPresentationDisplaySize(object sender, SetPresentationDisplayScreenArgs args)
        {
            this.surface.Width = args.Width;
            this.surface.Height = args.Height;
        }

        /// <summary>
        /// Shows the logo named by the arguments, Logos/NAME.png in this library's resources.
        /// </summary>
        public void SetLogo(object sender, SetLogoArgs args)
        {
            this.ShowLogo(new BitmapImage(new Uri("pack://application:,,,/DrareRa.ScreenController;component/Logos/" + args.Name + ".png")), args.FillType);
        }

        /// <summary>
        /// Shows an encoded image as the logo.
        /// </summary>
        public void SetLogo(byte[] image, ImageFillType fillType)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new MemoryStream(image);
            bitmap.EndInit();
            this.ShowLogo(bitmap, fillType);
        }

        /// <summary>
        /// For <see cref="DisplayState.Lyrics"/>, shows the foreground, fading it in over the duration.
        /// </summary>
        public void SetDisplayState(object sender, SetDisplayStateArgs args)
        {
            if (args.State == DisplayState.Lyrics)
            {
                this.foreground.Visibility = Visibility.Visible;
                if (!this.isPreview)
                {
                    this.foreground.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromSeconds(args.Duration)));
                }
            }
        }

        public void ApplySettings(object sender, ApplySettingsArgs args)
        {
            this.transitionSettings = args.TransitionSettings;
        }

        public void DisplayAlert(object sender, DisplayAlertArgs args)
        {
            this.foreground.Children.Add(new TextBlock() { Text = args.Text, Foreground = Brushes.White, Background = Brushes.DarkRed, FontSize = 48, Padding = new Thickness(20, 10, 20, 10), TextWrapping = TextWrapping.Wrap });
        }

        public void HideAllAlertBars(object sender, EventArgs e)
        {
            foreach (FrameworkElement bar in this.foreground.Children.OfType<FrameworkElement>().ToList())
            {
                this.TransitionOut(bar, this.transitionSettings.TransitionOutFore);
            }
        }

        public void SetMargins(object sender, SetMarginsArgs args)
        {
            this.foreground.Margin = new Thickness(args.Left, args.Top, args.Right, args.Bottom);
        }

        public void RefreshDisplay()
        {
            this.surface.InvalidateMeasure();
            this.UpdateLayout();
        }

        private void ShowLogo(BitmapSource image, ImageFillType fillType)
        {
            ImageBrush brush = new ImageBrush(image);
            if (fillType == ImageFillType.Tile)
            {
                brush.TileMode = TileMode.Tile;
                brush.ViewportUnits = BrushMappingMode.Absolute;
                brush.Viewport = new Rect(0, 0, image.Width, image.Height);
            }

            if (this.logo != null)
            {
                this.TransitionOut(this.logo, this.transitionSettings.TransitionOutBack);
            }

            this.logo = new Border() { Background = brush };
            this.surface.Children.Insert(0, this.logo);
        }

        /// <summary>
        /// Takes an element off the surface with a transition, then removes it.
        /// </summary>
        private void TransitionOut(FrameworkElement element, TransitionType type)
        {
            Panel owner = (Panel)element.Parent;
            if (this.isPreview || type != TransitionType.Slide)
            {
                owner.Children.Remove(element);
                return;
            }

            // The element slides off to the left over the transition's duration.
            TranslateTransform offset = new TranslateTransform();
            element.RenderTransform = offset;
            DoubleAnimation slide = new DoubleAnimation(-this.surface.ActualWidth, TimeSpan.FromSeconds(this.transitionSettings.Duration));
            slide.Completed += (sender, e) => owner.Children.Remove(element);
            offset.BeginAnimation(TranslateTransform.XProperty, slide);
        }
    }
}
