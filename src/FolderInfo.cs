/*
 * A catalogued picture folder as WallpaperFolderWatcher reads it from its directories and
 * wallpapers tables. Folders order by path, which Array.Sort and ArrayList.Sort use.
 */
using System;

namespace Velravan.Wallpapers
{
    public class FolderInfo : IComparable
    {
        public string FullName;
        /// <summary>
        /// True for a watched top-level folder; DatabaseFolderAdd sets it from the folders known.
        /// </summary>
        public bool IsRoot;
        public bool IsIgnored;

        public FolderInfo(string path) : this(path, false, false)
        {
        }

        public FolderInfo(string path, bool isRoot, bool isIgnored)
        {
            FullName = path;
            IsRoot = isRoot;
            IsIgnored = isIgnored;
        }

        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(FullName.ToLower(), ((FolderInfo)obj).FullName.ToLower());
        }
    }
}
