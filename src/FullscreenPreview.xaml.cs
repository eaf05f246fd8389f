/*
 * Shows one picture from a file path in a window that any mouse button press or key press closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SetBackground
{
    /// <summary>
    /// Interaction logic for FullscreenPreview.xaml
    /// </summary>
    public partial class FullscreenPreview : Window
    {
        public FullscreenPreview(string PicturePath)
        {
            InitializeComponent();
            // The path must form an absolute URI, or the Uri constructor throws.
            PreviewImg.Source = new BitmapImage(new Uri(PicturePath));
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Close();
        }
    }
}
