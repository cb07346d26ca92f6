/*
 * One catalogued picture as WallpaperFolderWatcher reads it from its wallpapers table.
 */
using System;

namespace Velravan.Wallpapers
{
    public class WallpaperInfo
    {
        public string FullName;
        public bool IsIgnored;
        /// <summary>
        /// The play count: how often the picture has been picked.
        /// </summary>
        public int Count;

        /// <param name="lastAccess">When it was last picked, in FILETIME ticks.</param>
        public WallpaperInfo(string path, bool ignored, long lastAccess, int count)
        {
            FullName = path;
            IsIgnored = ignored;
            Count = count;
        }
    }
}
