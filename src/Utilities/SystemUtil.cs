using System;
using System.IO;

namespace Velravan.Utilities
{
    public static class SystemUtil
    {
        /// <summary>
        /// The program's per-user data folder under the user's application data folder, created
        /// when missing; it holds settings.xml, the catalogue and the composed wallpaper.
        /// </summary>
        public static string GetUserDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Velravan", "Wallpaper Randomizer");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
