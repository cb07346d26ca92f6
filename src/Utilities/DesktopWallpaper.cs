using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Velravan.Utilities.Display
{
    public static class DesktopWallpaper
    {
        /// <summary>
        /// The WallpaperStyle registry values.
        /// </summary>
        public enum Style
        {
            Span = 22
        }

        private const int SPI_SETDESKWALLPAPER = 20;
        private const int SPIF_UPDATEINIFILE = 0x01;
        private const int SPIF_SENDWININICHANGE = 0x02;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int SystemParametersInfoW(int uAction, int uParam, string lpvParam, int fuWinIni);

        /// <summary>
        /// Draws picture i into rectangle i of one image covering the bounding box of all the
        /// rectangles, as the desktop spans them from the box's top-left corner. A picture is
        /// stretched to fill its rectangle unless constrainProportions is set and its aspect ratio
        /// differs from the rectangle's by more than stretchTolerance; then it is scaled to fit
        /// inside, centred. The pictures are disposed after drawing.
        /// </summary>
        public static Image CreateMultiDesktopWallpaper(Rectangle[] screens, string[] files, bool constrainProportions, double stretchTolerance)
        {
            Rectangle desktop = screens[0];
            foreach (Rectangle screen in screens)
                desktop = Rectangle.Union(desktop, screen);

            Bitmap bitmap = new Bitmap(desktop.Width, desktop.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                for (int i = 0; i < screens.Length && i < files.Length; i++)
                {
                    Rectangle target = screens[i];
                    target.Offset(-desktop.X, -desktop.Y);

                    using (Image picture = Image.FromFile(files[i]))
                    {
                        double pictureRatio = (double)picture.Width / picture.Height;
                        double screenRatio = (double)target.Width / target.Height;

                        if (constrainProportions && Math.Abs(pictureRatio / screenRatio - 1) > stretchTolerance)
                        {
                            double scale = Math.Min((double)target.Width / picture.Width, (double)target.Height / picture.Height);
                            int width = (int)Math.Round(picture.Width * scale);
                            int height = (int)Math.Round(picture.Height * scale);
                            target = new Rectangle(target.X + (target.Width - width) / 2, target.Y + (target.Height - height) / 2, width, height);
                        }

                        g.DrawImage(picture, target);
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Sets the desktop background from the bitmap at path, the Windows way.
        /// </summary>
        public static void SetWallpaper(string path, Style style)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop"))
            {
                key.SetValue("WallpaperStyle", ((int)style).ToString());
                key.SetValue("TileWallpaper", "0");
            }

            SystemParametersInfoW(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }
    }
}
