/*
 * Applies a desktop wallpaper and the solid desktop background color. Set opens and decodes the
 * image at the URI first, so an unreachable or undecodable source throws before any setting
 * changes. It then writes the placement style into the current user's Control Panel\Desktop key,
 * applies the URI's local path through SystemParametersInfo, and sets the background color last.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace SetBackground
{
    class Wallpaper
    {
        const int SPI_SETDESKWALLPAPER = 20;
        const int SPIF_UPDATEINIFILE = 0x01;
        const int SPIF_SENDWININICHANGE = 0x02;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);


        private Wallpaper() { }
        const int COLOR_DESKTOP = 1;

        [DllImport("user32.dll")]
        private static extern bool SetSysColors(int cElements, int[] lpaElements, uint[] lpaRgbValues);

        public enum Style : int
        {
            Stretch,
            Center,
            Fill,
            Tile,
            Fit
        }


        public static void Set(Uri uri, Style style, Color BgFiller)
        {
            System.Net.WebClient webClient = new WebClient();
            Stream stream = webClient.OpenRead(uri.ToString());
            // SystemParametersInfo receives this path rather than the downloaded stream, so the
            // URI needs to name a file on disk; for a web URI, LocalPath is only the path part.
            string path = uri.LocalPath;
            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);

            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true);
            if (style == Style.Stretch) // Stretch
            {
                key.SetValue(@"WallpaperStyle", 2.ToString());
                key.SetValue(@"TileWallpaper", 0.ToString());
            }
            if (style == Style.Center) // Center
            {
                key.SetValue(@"WallpaperStyle", 0.ToString());
                key.SetValue(@"TileWallpaper", 0.ToString());
            }
            if (style == Style.Fill) // Fill
            {
                key.SetValue(@"WallpaperStyle", "10");
                key.SetValue(@"TileWallpaper", "0");
            }
            if (style == Style.Tile) // Tile
            {
                key.SetValue(@"WallpaperStyle", 0.ToString());
                key.SetValue(@"TileWallpaper", 1.ToString());
            }
            if (style == Style.Fit) // Fit
            {
                key.SetValue(@"WallpaperStyle", "6");
                key.SetValue(@"TileWallpaper", "0");
            }
            // The combined flags (0x03) save the new wallpaper to the user profile and broadcast
            // the change to running windows.
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
            SetDesktopColor(BgFiller);
        }
        /// <summary>
        /// Packs the bytes as 0x00BBGGRR; e.g. red 0x12, green 0x34 and blue 0x56 give 0x00563412.
        /// </summary>
        private static UInt32 RGB(byte byRed, byte byGreen, byte byBlue)
            => ((((((UInt32)byBlue) << 8) + byGreen) << 8) + byRed);

        public static void SetDesktopColor(Color color)
        {
           byte r= color.R, g = color.G, b = color.B;        
            // The single-element arrays change only the desktop color entry, and the alpha channel
            // of the WPF color is dropped.
            int[] elements = new int[] { COLOR_DESKTOP };
            uint[] rgbValues = new uint[] { RGB(r,g,b)};
            SetSysColors(1, elements, rgbValues);
        }
        
    }
}
