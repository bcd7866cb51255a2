using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AlleVo.SecondaryControls.Impressions
{
    /// <summary>
    /// A patient picture in the letter designer: clicking the thumbnail raises ImageClicked (to
    /// enlarge it), the button raises OpenClicked (to insert it into the letter).
    /// </summary>
    public class ImpressionImagePresenter : UserControl
    {
        /// <summary>
        /// Custom delegate with only a sender, like the other AlleVo presenters.
        /// </summary>
        public delegate void ClickEventHandler(object sender);

        public event ClickEventHandler ImageClicked;

        public event ClickEventHandler OpenClicked;

        public string ImagePath { get; }

        public ImpressionImagePresenter(string imagePath)
        {
            ImagePath = imagePath;
            var thumbnail = new Image { Width = 80, Height = 60, Margin = new Thickness(10, 3, 5, 3), Cursor = Cursors.Hand, ToolTip = imagePath };
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(imagePath);
                bitmap.DecodePixelWidth = 160;
                // OnLoad reads the file now, so the photo file is not kept open.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                thumbnail.Source = bitmap;
            }
            catch (Exception)
            {
                // Not a picture (any file of the exam folders is listed): only its name is shown.
            }
            thumbnail.MouseLeftButtonUp += (sender, e) => ImageClicked?.Invoke(this);
            var insert = new Button { Content = "Insérer", Margin = new Thickness(5, 3, 5, 3), VerticalAlignment = VerticalAlignment.Center };
            insert.Click += (sender, e) => OpenClicked?.Invoke(this);
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(thumbnail);
            panel.Children.Add(insert);
            panel.Children.Add(new TextBlock { Text = System.IO.Path.GetFileName(imagePath), VerticalAlignment = VerticalAlignment.Center });
            Content = panel;
        }
    }
}
