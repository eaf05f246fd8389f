/*
 * Builds one entry for an image list: a 310-unit-wide thumbnail, a dictionary of the image's
 * public BitmapImage properties as strings, and an aspect-ratio label. The constructor must fill
 * Imageinfo before computing Scale, because GetScale reads its Height and Width entries and passes
 * them to MainWindow.GetAspectRatio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SetBackground
{
    public class imageListItem
    {
        public Image Thumbnail;
        public Dictionary<string, string> Imageinfo;

        public string Name;
        public string Scale;
        public imageListItem(string Name, string Path)
        {
            this.Name = Name;
            this.Thumbnail = GetThumbnail(Path);
            this.Imageinfo = GetImageinfo(Path);
            this.Scale = GetScale();
        }
        string GetScale()
        {
            string H, W;
            Imageinfo.TryGetValue("Height", out H);
            Imageinfo.TryGetValue("Width", out W);
            // Height and Width are stored as culture-formatted numbers, so the text is cut at the
            // current decimal separator to keep the integer part; e.g. "1080.5" becomes "1080".
            var sep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            H = H.Split(sep).First();
            W = W.Split(sep).First();

            // Text that fails to parse leaves the value at 0.
            int.TryParse(H, out int h);
            int.TryParse(W, out int w);
            return MainWindow.GetAspectRatio(h, w);
        }
        Image GetThumbnail(string Path)
        {
            Image thumbnail = new Image();
            thumbnail.Width = 310;
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(Path);
            // The bitmap is decoded to 600 pixels wide rather than at full size, about twice the
            // 310-unit display width.
            bitmap.DecodePixelWidth = 600;
            bitmap.EndInit();
            thumbnail.Source = bitmap;
            return thumbnail;
        }

        Dictionary<string, string> GetImageinfo(string Path)
        {

            BitmapImage img = new BitmapImage(new Uri(Path));
            Dictionary<string, string> ImageProp = new Dictionary<string, string>();
            System.Reflection.PropertyInfo[] properties = img.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

            object value;
            foreach (var item in properties)
            {
                // Metadata is skipped, and any property whose getter throws or returns null is
                // left out of the dictionary.
                if (item.Name != "Metadata")
                {
                    try
                    {
                        value = item.GetValue(img);
                        if (value != null)
                            ImageProp.Add(item.Name, value.ToString());
                    }
                    catch
                    {
                    }
                }
            }
            GC.Collect();
            return ImageProp;
        }

    }
}
