/*
 * Maintains an SQLite catalogue of image files under user-chosen root folders and keeps it in step
 * with the disk. Public methods run on the caller's thread against mainDBConnection while holding
 * dbLock. FileSystemWatcher callbacks only push FolderEventArgs or WallpaperEventArgs onto two
 * synchronized queues and call WorkerStart. The worker thread opens its own connection, handles
 * folder events before wallpaper events, and raises the change events from that thread. Every path
 * is stored lowercased and split into directory and filename columns, and each lookup lowercases
 * its input to match. Random selection uses a per-image play count: only non-ignored rows below
 * the threshold from NextCount are eligible, so images shown least often come up first.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Collections;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Text;
using System.Threading;

namespace Velravan.Wallpapers
{
    /// <summary>
    /// A wallpaper managing class.  This class handles adding/removing of 
    /// wallpapers and backend interactions.
    /// </summary>
    public class WallpaperFolderWatcher
    {
        #region fields
        /// <summary>
        /// Raised after a single wallpaper insert or a wallpaper delete; both run on the worker
        /// thread, so handlers are called off the UI thread.
        /// </summary>
        public event WallpaperHandler WallpaperChanged;
        /// <summary>
        /// Raised by DatabaseWallpaperRename on the worker thread, carrying the old and new file.
        /// </summary>
        public event WallpaperRenamedHandler WallpaperUpdated;
        /// <summary>
        /// Raised after a folder is added on the worker thread, or after its rows are deleted;
        /// deletion can also run on the caller's thread through RemoveFolder.
        /// </summary>
        public event FolderHandler FolderChanged;
        /// <summary>
        /// Raised once per folder rename on the worker thread, and once per ignore change on the
        /// caller's thread; for an ignore change the old and new paths are the same.
        /// </summary>
        public event FolderRenamedHandler FolderUpdated;

        /// <summary>
        /// Suffixes that ValidateImageExtension accepts. They are compared with the lowercased path
        /// and carry no dot, so entries must stay lowercase.
        /// </summary>
        private static string[] ImageExtensions =
            {"jpg",
             "jpeg",
             "gif",
             "png",
             "bmp",
             "tiff",
            };

        /// <summary>
        /// Full path of the SQLite file in the user data folder. The worker opens its own
        /// connection from it, so it must be set before WorkerStart runs.
        /// </summary>
        private string databaseFile;
        /// <summary>
        /// Set by the first worker run, so the scan for entries missing on disk happens once per
        /// object rather than on every queue drain.
        /// </summary>
        private bool startupScan = false;
        /// <summary>
        /// Serialises the public methods' use of mainDBConnection. A Mutex is reentrant for the
        /// thread that owns it, and GetRandomWallpaper relies on that when it calls the public
        /// Count() while already holding it. Every WaitOne needs a matching ReleaseMutex on the
        /// same thread.
        /// </summary>
        private Mutex dbLock = new Mutex();

        /// <summary>
        /// Opened by DatabaseInitialize, used by the constructor and the public methods, and closed
        /// in Dispose.
        /// </summary>
        private SQLiteConnection mainDBConnection;
        /// <summary>
        /// Background thread running Worker_ProcessQueue; WorkerStart replaces it with a new thread
        /// whenever it is not running.
        /// </summary>
        private Thread dbWorker;
        /// <summary>
        /// Set by WorkerStart when it starts a worker and cleared by the worker as it ends, both
        /// under the folderQueue lock, so a sleeping worker counts as running.
        /// </summary>
        private bool workerRunning = false;
        /// <summary>
        /// Pending file add, remove and rename events. Watcher callbacks enqueue from thread-pool
        /// threads while the worker dequeues, hence the synchronized wrapper. PurgeWallpaperQueue
        /// filters it in place under its lock.
        /// </summary>
        private Queue wallpaperQueue = Queue.Synchronized(new Queue());
        /// <summary>
        /// Pending folder add, remove and rename events; the worker empties this queue before it
        /// touches wallpaperQueue.
        /// </summary>
        private Queue folderQueue = Queue.Synchronized(new Queue());

        /// <summary>
        /// One recursive FileSystemWatcher per root folder, keyed by the lowercased root path.
        /// </summary>
        private Hashtable watchers = new Hashtable();
        /// <summary>
        /// Non-recursive watchers placed on a root's parent directory, keyed by the lowercased
        /// root path. They report the root folder itself being deleted or renamed.
        /// </summary>
        private Hashtable rootWatchers = new Hashtable();
        #endregion

        #region constructors
        /// <summary>
        /// Default Constructor - sets up the WallpaperFolderWatcher for backend processing
        /// </summary>
        public WallpaperFolderWatcher()
        {
            databaseFile = Path.Combine(Utilities.SystemUtil.GetUserDataPath(), "wallpapers2.db");
            // The database is opened or created first, because every later step in the constructor
            // reads the root folders from it.
            DatabaseInitialize();

            // Rescans every root that still exists, so files added while the program was closed
            // get rows. The bulk add skips files already stored, so existing play counts are kept.
            // Roots missing on disk are left for the worker's first cleanup.
            foreach (FolderInfo folder in GetRootFolders(mainDBConnection))
                if (Directory.Exists(folder.FullName))
                    DatabaseWallpaperAdd(Directory.GetFiles(folder.FullName, "*.*", SearchOption.AllDirectories),
                        mainDBConnection);

            // Starts one watcher per existing root; from here on, disk changes arrive as queued
            // events.
            WatcherInitialize(mainDBConnection);
        }
        #endregion

        #region public - functions

        /// <summary>
        /// Returns false for a missing folder, or for one already known either as a directories row
        /// or as the directory of some wallpaper. The non-recursive search makes this an exact-path
        /// match. The scan itself happens later on the worker thread, so true means only that the
        /// folder was queued.
        /// </summary>
        public bool AddFolder(string path)
        {   
            if (!Directory.Exists(path))
                return false;
            
            if (GetFolders(path, false).Length > 0)
                return false;
            
            // The arguments mark the folder as root and not ignored, matching how GetRootFolders
            // builds FolderInfo. DatabaseFolderAdd recomputes the root flag from the folders
            // already known.
            folderQueue.Enqueue(new FolderEventArgs(new FolderInfo(path, true, false), OperationType.Add));
            WorkerStart();

            return true;
        }

        /// <summary>
        /// Passes recursive as false, so only wallpapers directly in this folder are flagged;
        /// subfolders keep their own flag.
        /// </summary>
        public void IgnoreFolder(DirectoryInfo path, bool ignore)
        {
            dbLock.WaitOne();
            DatabaseFolderIgnore(path.FullName, ignore, false, mainDBConnection);
            dbLock.ReleaseMutex();
        }

        /// <summary>
        /// Does nothing for a file no longer on disk; otherwise it sets the ignored flag on the
        /// file's row while holding dbLock.
        /// </summary>
        public void IgnoreWallpaper(string path, bool ignore)
        {
            if (!File.Exists(path))
                return;
                
            dbLock.WaitOne();
            DatabaseWallpaperIgnore(path, ignore, mainDBConnection);
            dbLock.ReleaseMutex();
        }

        /// <summary>
        /// Holds dbLock so the removal does not interleave with other public calls on
        /// mainDBConnection. The protected overload returns false for a folder nested inside
        /// another known folder, and that result is dropped here.
        /// </summary>
        public void RemoveFolder(DirectoryInfo directory)
        {
            dbLock.WaitOne();
            RemoveFolder(directory, mainDBConnection);
            dbLock.ReleaseMutex();
        }

        /// <summary>
        /// Counts every row, ignored ones included, because -1 disables the play-count filter; any
        /// database error is reported as 0.
        /// </summary>
        public int Count()
        {
            dbLock.WaitOne();
            
            int count;
            try { count = Count(-1, true, mainDBConnection); }
            catch { count = 0; }
            
            dbLock.ReleaseMutex();

            return count;
        }

        /// <summary>
        /// Counts rows whose directory equals the given path exactly, not rows in its subfolders.
        /// An empty string counts all rows, and any error gives 0.
        /// </summary>
        public int Count(string directory, bool ignored)
        {
            dbLock.WaitOne();
            
            int count;
            try { count = Count(directory, ignored, mainDBConnection); }
            catch { count = 0; }
            
            dbLock.ReleaseMutex();
            return count;
        }

        /// <summary>
        /// Picks a random non-ignored image among those with the lowest play counts, then bumps its
        /// count and last-access time. It returns the image's info as it was before the bump, or
        /// null when the table is empty.
        /// </summary>
        public WallpaperInfo GetRandomWallpaper()
        {
            dbLock.WaitOne();
            WallpaperInfo wp = null;

            // Count() takes dbLock again; this thread already owns it, so the nested release
            // leaves the outer hold in place. The early return must release the outer hold itself.
            if (Count() == 0)
            {
                dbLock.ReleaseMutex();
                return wp;
            }

            // Example: non-ignored counts 2, 3, 3 give nextCount 3, so only the image at 2 is
            // eligible; counts 3, 3 give 4, so both are eligible.
            int nextCount = NextCount(mainDBConnection);
            Count(nextCount, false, mainDBConnection); 

            //Select a random wallpaper
            #region random wallpaper
            SQLiteCommand command = mainDBConnection.CreateCommand();
            SQLiteDataReader result;
            
            command.CommandTimeout = 5000;
            // Only an integer is concatenated into the SQL. ORDER BY random() shuffles the
            // eligible rows, and the first row read is the pick.
            command.CommandText = "SELECT directory, filename, count, lastaccess FROM wallpapers" +
                                  " WHERE count < " + nextCount +
                                  " AND ignored = 0 ORDER BY random()";
            
            result = command.ExecuteReader(); 
            // No row comes back when nothing non-ignored is below nextCount, for example when
            // every row is ignored; wp then stays null.
            if (result.Read())
            {
                // Column order follows the SELECT: 0 directory, 1 filename, 2 count, 3 lastaccess.
                int currentCount = result.GetInt32(2);
                string randomImgPath = Path.Combine(result.GetString(0), result.GetString(1));

                String filename = result.GetString(1).ToLower();
                String directory = result.GetString(0).ToLower();
                // The returned info carries the count and lastaccess read before the UPDATE below.
                wp = new WallpaperInfo(randomImgPath, false, result.GetInt64(3), currentCount);
                result.Close();
                
                command.Parameters.Add(new SQLiteParameter("count"));
                command.Parameters.Add(new SQLiteParameter("lastaccess"));
                command.Parameters.Add(new SQLiteParameter("directory"));
                command.Parameters.Add(new SQLiteParameter("filename"));
                command.CommandText = "UPDATE wallpapers SET count = ?, lastaccess = ? WHERE directory = ? and filename = ?";

                // The pre-increment stores one more than the count read, which moves this image
                // out of the eligible set until the threshold rises.
                command.Parameters["count"].Value = ++currentCount;
                // Stored as FILETIME ticks (100-nanosecond units since 1601 UTC), the same unit
                // the inserts use.
                command.Parameters["lastaccess"].Value = DateTime.Now.ToFileTimeUtc();
                command.Parameters["directory"].Value = directory;
                command.Parameters["filename"].Value = filename;
                command.ExecuteNonQuery();
            }
            
            result.Close();
            #endregion random wallpaper

            dbLock.ReleaseMutex();
            return wp;
        }

        /// <summary>
        /// Runs under dbLock. A path with an image extension finds one file; any other text is used
        /// as a LIKE pattern on directory. With ignored set to true, flagged and unflagged rows are
        /// returned alike.
        /// </summary>
        public WallpaperInfo[] GetWallpapers(string path, bool ignored)
        {
            dbLock.WaitOne();
            
            WallpaperInfo[] wps = GetWallpapers(path, ignored, mainDBConnection);
            
            dbLock.ReleaseMutex();
            return wps;
        }

        /// <summary>
        /// Returns a collection of all root folders in order.
        /// </summary>
        public FolderInfo[] GetFolders()
        {
            // An empty search builds no WHERE clause, so the recursive flag has no effect and
            // every folder from both tables is returned, sorted by FolderInfo's own ordering.
            return GetFolders("", true);
        }

        /// <summary>
        /// Gets a collection of FolderInfo objects from the database.
        /// <param name="search">A string specifying a search pattern.  Only '%' is supported.</param>
        /// <param name="recursive">true - performs recursive search; false - performs single depth search</param>
        /// </summary>
        public FolderInfo[] GetFolders(string search, bool recursive)
        {
            dbLock.WaitOne();

            FolderInfo[] folders;

            // Combines the directories table with directories that appear only on wallpaper rows;
            // any database error yields an empty array.
            try { folders = GetFolders(search, recursive, false, mainDBConnection); }
            catch { folders = new FolderInfo[0]; }

            dbLock.ReleaseMutex();
            
            return folders;
        }

        /// <summary>
        /// Quick/Dirty extension validation based on the ImageExtensions variable.
        /// </summary>
        /// <param name="path">Path to the file being checked - only checks extension</param>
        public bool ValidateImageExtension(String path)
        {
            // Lowercases the path on each pass and tests only its ending, without a dot. For
            // example, C:\Pics\A.JPG passes on jpg, while a.tif fails because tiff is not a suffix
            // of it.
            foreach (String ext in ImageExtensions)
            {
                if (path.ToLower().EndsWith(ext))
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// Performs cleanup operations on this object when it is being disposed of.  Usually you wont need to worry about this.
        /// </summary>
        public void Dispose()
        {
            //dispose of watchers
            foreach (FileSystemWatcher watcher in watchers.Values)
                watcher.Dispose();

            // Root watchers on parent folders are disposed too; the watcher tables themselves are
            // not cleared.
            foreach (FileSystemWatcher watcher in rootWatchers.Values)
                watcher.Dispose();

            //halt worker threads and close open db handles
            if (dbWorker != null)
                dbWorker.Abort();

            // The main connection is closed last, after the watchers that feed the worker have
            // been disposed.
            if (mainDBConnection != null)
                mainDBConnection.Close();
        }
        #endregion

        #region protected - database functions
        /// <summary>
        /// Checks the state of the current database and performs modifications as requried.  If the database doesnt exist, it will create one.
        /// </summary>
        protected void DatabaseInitialize()
        {
            // New=True only when the file is absent, so an existing catalogue is opened rather
            // than recreated.
            String create = File.Exists(databaseFile) ? "False" : "True";
            SQLiteCommand command;
            SQLiteDataReader tables;
            String tableName;
            bool exist_wallpapers = false, exist_directories = false;
            
            mainDBConnection = new SQLiteConnection("Data Source=" + databaseFile + ";Version=3;New=" + create + ";Compress=True;");
            mainDBConnection.Open();

            command = mainDBConnection.CreateCommand();
            command.CommandTimeout = 5000;

            // Lists the existing tables so each CREATE runs only when its table is missing; a
            // database that has one table gets only the other.
            command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";

            tables = command.ExecuteReader();
            while (tables.Read())
            {
                tableName = (String)tables["name"];

                if (tableName.Equals("wallpapers")) exist_wallpapers = true;
                if (tableName.Equals("directories")) exist_directories = true;
            }
            tables.Close();

            if (!exist_wallpapers)
            {
                // In this schema, directory and filename hold lowercased path parts, count is the
                // play count, lastaccess is FILETIME ticks and ignored is 0 or 1.
                command.CommandText =
                    "CREATE TABLE wallpapers (id INTEGER PRIMARY KEY, directory VARCHAR(255), filename VARCHAR(255), count INTEGER, lastaccess INTEGER, ignored INTEGER)";
                command.ExecuteNonQuery();
            }

            if (!exist_directories)
            {
                // path is the primary key, so each folder has at most one row; root and ignored
                // are stored as 0 or 1.
                command.CommandText =
                    "CREATE TABLE directories (path VARCHAR(255) PRIMARY KEY, root INTEGER, ignored INTEGER)";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns a count of wallpapers depending on the specified parameters.
        /// </summary>
        /// <param name="count">Ignored if 'count' is a negative number. 
        /// Otherwise returns the number of records whose play count is below this amount.</param>
        /// <param name="ignored">'true' - includes ignored records; 'false' - counts only records with the ignored flag "0" (not ignored) </param>
        protected int Count(int count, bool ignored, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            SQLiteDataReader result;
            int retVal = 0;

            command.CommandTimeout = 5000;

            // A negative count drops the play-count filter. Example: count 3 with ignored false
            // counts non-ignored rows whose count is 0, 1 or 2.
            if (count < 0)
            {
                String ignoreClause = ignored ? "" : " WHERE ignored = 0";
                command.CommandText = "SELECT COUNT(*) FROM wallpapers" + ignoreClause;
            }
            else
            {
                String ignoreClause = ignored ? "" : " AND ignored = 0";
                command.CommandText = "SELECT COUNT(*) FROM wallpapers WHERE count < " + count + ignoreClause;
            }

            result = command.ExecuteReader();
            // COUNT(*) returns one row, so the default of 0 only stands when that read does not
            // happen.
            if (result.Read())
                retVal = result.GetInt32(0);
            result.Close();
            return retVal;
        }

        /// <summary>
        /// Returns a count of wallpapers depending on the specified parameters.
        /// </summary>
        /// <param name="pathQuery">Directory whose wallpapers are counted; an empty string counts all wallpapers.</param>
        /// <param name="ignored">'true' - includes ignored records; 'false' - counts only records with the ignored flag "0" (not ignored) </param>
        protected int Count(string pathQuery, bool ignored, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            SQLiteDataReader result;
            int retVal = 0;

            command.CommandTimeout = 5000;

            // A non-empty path is compared with '=' against the lowercased directory, so rows in
            // subfolders are not counted.
            if (pathQuery.Length > 0) 
            {
                String ignoreClause = ignored ? "" : " AND ignored = 0";
                command.Parameters.Add(new SQLiteParameter("directory", pathQuery.ToLower()));
                command.CommandText = "SELECT COUNT(*) FROM wallpapers WHERE directory = ?" + ignoreClause;
            }
            else
            {
                String ignoreClause = ignored ? "" : " WHERE ignored = 0";
                command.CommandText = "SELECT COUNT(*) FROM wallpapers" + ignoreClause;
            }

            result = command.ExecuteReader();
            if (result.Read())
                retVal = result.GetInt32(0);
            result.Close();
            return retVal;
        }

        /// <summary>
        /// Calculates the next count value to use for random wallpaper selection.
        /// </summary>
        protected int NextCount(SQLiteConnection sqlDB)
        {
            //check for an empty collection first
            if (Count("", false, sqlDB) == 0)
                return 1;
            
            SQLiteCommand command = sqlDB.CreateCommand();
            SQLiteDataReader result;
            
            command.CommandTimeout = 5000;

            int nextCount = 1;
            // The threshold is the highest play count among non-ignored rows. If no such row is
            // below it, all rows are level and the threshold rises by one so every row becomes
            // eligible. Example: counts 1, 2, 2 give 2, so only the 1 is eligible; counts 2, 2
            // give 3.
            command.CommandText = "SELECT MAX(count) FROM wallpapers WHERE ignored = 0";
            
            result = command.ExecuteReader();
            try
            {
                // Any read or conversion failure inside this block falls back to 1.
                if (result.Read())
                {
                    nextCount = result.GetInt32(0);
                    if (Count(nextCount, false, sqlDB) == 0)
                        ++nextCount;
                }
            }
            catch { nextCount = 1; }
            result.Close();
            
            return nextCount;
        }

        /// <summary>
        /// Gets an array of FolderInfo objects of folders in the database.  The folders can be arranged as "real" folders already added or "donated" folders won't have information on the root status or ignored status.
        /// </summary>
        /// <param name="search">A string specifying a search pattern.  Only '%' is supported.</param>
        /// <param name="recursive">true - performs recursive search; false - performs single depth search</param>
        /// <param name="realOnly">true - returns folders from the 'directories' table; false - result is catted from 'directories' and 'wallpapers' table
        /// (leaving info about the folder in 'wallpapers' incomplete)</param>
        protected FolderInfo[] GetFolders(string search, bool recursive, bool realOnly, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            SQLiteDataReader result;
            Hashtable folderStorage = new Hashtable();

            command.CommandTimeout = 5000;

            // With recursive set, '%' is appended so the search matches the path and everything
            // beneath it: c:\pics becomes c:\pics%. Without it, LIKE is an exact match that SQLite
            // makes case-insensitive for ASCII letters.
            String recursiveQuery = recursive ? "%" : "";
            String whereDir = search.Length > 0 ? " WHERE directory LIKE ?" : "";
            String whereDir2 = search.Length > 0 ? " WHERE path LIKE ?" : "";
            // One parameter serves both queries; each statement has exactly one '?' when search is
            // non-empty and none otherwise.
            if (search.Length > 0)
                command.Parameters.Add(new SQLiteParameter("search", search.ToLower() + recursiveQuery));

            command.CommandText = "SELECT path, root, ignored FROM directories" + whereDir2 + " ORDER BY path";
            result = command.ExecuteReader();
            // Keys are lowercased paths, so a folder found in both tables appears once. The
            // directories row wins because it is stored first.
            while (result.Read())
                folderStorage.Add(result.GetString(0).ToLower(), new FolderInfo(result.GetString(0), result.GetInt32(1) == 1, result.GetInt32(2) == 1));
            result.Close();

            if (!realOnly)
            {
                // Adds directories that appear only on wallpaper rows, as placeholders that are
                // neither root nor ignored.
                command.CommandText = "SELECT DISTINCT directory FROM wallpapers" + whereDir + " ORDER BY directory";

                result = command.ExecuteReader();
                while (result.Read())
                {
                    if (!folderStorage.Contains(result.GetString(0).ToLower()))
                        folderStorage.Add(result.GetString(0).ToLower(), new FolderInfo(result.GetString(0), false, false));
                }
                result.Close();
            }

            // A Hashtable keeps no order, so the ORDER BY of the queries is lost and the array is
            // sorted afterwards; Array.Sort relies on FolderInfo's own comparison.
            FolderInfo[] retArray = new FolderInfo[folderStorage.Values.Count];
            folderStorage.Values.CopyTo(retArray, 0);
            Array.Sort(retArray);
            
            return retArray;
        }

        /// <summary>
        /// Returns an array of root folders from the database.
        /// </summary>
        protected FolderInfo[] GetRootFolders(SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            SQLiteDataReader result;

            ArrayList array = new ArrayList();

            command.CommandTimeout = 5000;

            // Only rows flagged root = 1 are read; folders known only from wallpaper rows never
            // appear here.
            command.CommandText = "SELECT path, root, ignored FROM directories WHERE root = 1 ORDER BY path";
            
            result = command.ExecuteReader();
            while (result.Read())
                array.Add(new FolderInfo(result.GetString(0), result.GetInt32(1) == 1, result.GetInt32(2) == 1));
            result.Close();

            // Sorted by FolderInfo's comparison, the same ordering GetFolders uses.
            array.Sort();
            return (FolderInfo[])array.ToArray(typeof(FolderInfo));
        }

        /// <summary>
        /// Checks if a given path has a parent folder.  This function doesnt touch the file system at all, compares only known existing paths.
        /// used for determining the root status a folder.
        /// </summary>
        protected bool DatabaseFolderParentExists(String path, SQLiteConnection sqlDB)
        {
            // Compares against every known folder, including directories known only from wallpaper
            // rows, by text alone.
            FolderInfo[] folders = GetFolders("", false, false, sqlDB);

            path = path.ToLower();
            foreach (FolderInfo folder in folders)
            {
                String val = folder.FullName.ToLower();
                // A prefix that ends at a separator counts as a parent: c:\pics\2020 has parent
                // c:\pics, c:\pics2 has not, and a path never counts as its own parent.
                if (path.StartsWith(val + Path.DirectorySeparatorChar) && !path.Equals(val))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a FolderInfo representation of a folder to the directories table.
        /// </summary>
        /// <param name="folder">FolderInfo object to add</param>
        /// <returns></returns>
        protected bool DatabaseFolderAdd(FolderInfo folder, SQLiteConnection sqlDB)
        {
            //determine the root status of the new folder
            folder.IsRoot = !DatabaseFolderParentExists(folder.FullName, sqlDB);
            if (folder.IsRoot) //if it is a root folder, unroot all folders that would nest into this
                UnRootFolders(folder.FullName, sqlDB);
            
            SQLiteCommand command = sqlDB.CreateCommand();
            
            command.CommandTimeout = 5000;
            // Stored lowercased. root and ignored come from the FolderInfo, whose IsRoot was
            // recomputed above; the worker later reads that value to decide whether to start a
            // watcher.
            command.Parameters.Add(new SQLiteParameter("path", folder.FullName.ToLower()));
            command.Parameters.Add(new SQLiteParameter("root", folder.IsRoot));
            command.Parameters.Add(new SQLiteParameter("ignored", folder.IsIgnored));

            command.CommandText = "INSERT INTO directories (path, root, ignored) VALUES(?, ?, ?)";

            // ExecuteNonQuery reports the number of inserted rows, so true means a row was
            // written.
            if (command.ExecuteNonQuery() > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Renames a folder in the directories table.
        /// </summary>
        /// <param name="path">Old path of the folder</param>
        /// <param name="newPath">New path of the folder</param>
        protected void DatabaseFolderRename(String path, String newPath, SQLiteConnection sqlDB)
        {
            // Collects the old folder and every folder beneath it from both tables, so subfolder
            // rows move along with their parent.
            FolderInfo[] folders = GetFolders(path, true, false, sqlDB);
            SQLiteCommand command = sqlDB.CreateCommand();
            
            command.CommandTimeout = 5000;
            
            foreach (FolderInfo folder in folders)
            {
                if ((folder.FullName.ToLower() + Path.DirectorySeparatorChar).StartsWith(path.ToLower() + Path.DirectorySeparatorChar))
                {
                    String curFolder = folder.FullName.ToLower();
                    // The new path is built by swapping the old prefix text: renaming c:\pics to
                    // c:\photos turns c:\pics\2020 into c:\photos\2020 and leaves c:\pics2 alone.
                    String newFolder = folder.FullName.ToLower().Replace(path.ToLower(), newPath.ToLower());

                    command.Parameters.Add(new SQLiteParameter("newPath"));
                    command.Parameters.Add(new SQLiteParameter("oldPath"));

                    // Wallpaper rows move first and the directories row second, so folders known
                    // only from wallpaper rows are moved as well.
                    command.CommandText = "UPDATE wallpapers SET directory = ? WHERE directory = ?";
                    command.Parameters["newPath"].Value = newFolder;
                    command.Parameters["oldPath"].Value = curFolder;
                    command.ExecuteNonQuery();

                    command.CommandText = "UPDATE directories SET path = ? WHERE path = ?";
                    command.Parameters["newPath"].Value = newFolder;
                    command.Parameters["oldPath"].Value = curFolder;
                    command.ExecuteNonQuery();
                }
            }

            // Raised once for the whole rename, with the top-level paths, after every nested
            // folder has been updated.
            if (FolderUpdated != null)
                FolderUpdated(this, new FolderUpdatedEventArgs(new FolderInfo(path), new FolderInfo(newPath), OperationType.Update));
        }

        /// <summary>
        /// Sets the "ignore" flag in the database
        /// </summary>
        /// <param name="path">Folder to update</param>
        /// <param name="ignored">Ignore flag - "1" hides wallpaper from selection, "0" uses wallpaper for selection</param>
        protected void DatabaseFolderIgnore(string path, bool ignored, bool recursive, SQLiteConnection sqlDB)
        {
            string pathQuery = path.ToLower();
            int isIgnored = ignored ? 1 : 0;
            string recursiveQuery = recursive ? "%" : "";
            // Ignoring parks the rows at the current threshold, and un-ignoring leaves count
            // unchanged. Example: non-ignored counts 2, 3 give NextCount 3, so ignored rows get 3
            // and, once restored, wait until the others reach 3.
            string updateCount = ignored ? ", count = " + NextCount(sqlDB) : "";
            
            // Read before any update, so the loop below sees each folder's ignored flag as it was.
            FolderInfo[] folders = GetFolders(path, recursive, false, sqlDB);

            SQLiteCommand command = sqlDB.CreateCommand();
            command.CommandTimeout = 5000;
            command.Parameters.Add(new SQLiteParameter("pattern", pathQuery + recursiveQuery));
            // Only integers are concatenated. The path goes through the LIKE parameter: an exact
            // match when not recursive, a prefix match with '%' when recursive.
            command.CommandText = "UPDATE wallpapers SET ignored = " + isIgnored + updateCount +
                                  " WHERE directory LIKE ?";
            
            command.ExecuteNonQuery();

            if (ignored) 
            {
                // The directories inserts below run in one transaction and are committed together.
                SQLiteTransaction transaction = sqlDB.BeginTransaction();
                command.Parameters.Add(new SQLiteParameter("path"));

                foreach (FolderInfo folder in folders)
                {
                    // Folders known only from wallpaper rows get a directories row here, marked
                    // ignored, so the flag has a row to live in. Folders already ignored, roots
                    // and folders that already have a row are skipped.
                    if (!folder.IsIgnored && !folder.IsRoot && GetFolders(folder.FullName.ToLower(), false, true, sqlDB).Length == 0)
                        DatabaseFolderAdd(new FolderInfo(folder.FullName, folder.IsRoot, true), sqlDB);
                }
                transaction.Commit();
            }

            // Reuses the pattern parameter to flag the matching directories rows.
            command.CommandText = "UPDATE directories SET ignored = " + isIgnored + " WHERE path LIKE ?";
            if (command.ExecuteNonQuery() == -1)
                return;

            // The event carries the same path as both old and new, and OperationType.Ignore tells
            // listeners it is not a rename.
            if (FolderUpdated != null)
                FolderUpdated(this, new FolderUpdatedEventArgs(new FolderInfo(path), new FolderInfo(path), OperationType.Ignore));
        }

        /// <summary>
        /// Removes a folder from the directories table.
        /// </summary>
        /// <param name="path">The path of the folder to remove</param>
        /// <param name="recursive">"true" - performs recursive removal of subfolders; "false" - only removes path</param>
        protected void DatabaseFolderRemove(String path, bool recursive, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            String loweredPath = path.ToLower();

            // Recursive removal matches each path with a separator added against the pattern
            // c:\pics\%, so the folder and every subfolder's rows are removed too, but not those of
            // c:\pics2. Otherwise '=' matches the folder alone.
            String clause = recursive ? "|| '" + Path.DirectorySeparatorChar + "' LIKE ?" : "= ?";
            command.Parameters.Add(new SQLiteParameter("path", recursive ? loweredPath + Path.DirectorySeparatorChar + "%" : loweredPath));

            command.CommandTimeout = 5000;
            // Wallpaper rows are deleted first, then directories rows, using the same clause and
            // parameter.
            command.CommandText = "DELETE FROM wallpapers WHERE directory " + clause;
            if (command.ExecuteNonQuery() == -1)
                return;

            command.CommandText = "DELETE FROM directories WHERE path " + clause;
            command.ExecuteNonQuery();

            if (FolderChanged != null)
                FolderChanged(this, new FolderEventArgs(new FolderInfo(path), OperationType.Remove));
        }

        /// <summary>
        /// Un-Applies root status from subfolders in the directories table.
        /// </summary>
        /// <param name="path">The path of the folder to stop "rooting"</param>
        protected void UnRootFolders(String path, SQLiteConnection sqlDB)
        {
            // DatabaseFolderAdd calls this only when the new folder is a root, before the folder's
            // own row is inserted. The new root's recursive watcher covers the folders beneath it,
            // so their own watchers stop.
            foreach (FolderInfo folder in GetRootFolders(sqlDB))
                if (folder.FullName.ToLower().StartsWith(path.ToLower() + Path.DirectorySeparatorChar))
                    WatcherRemove(new DirectoryInfo(folder.FullName));

            SQLiteCommand command = sqlDB.CreateCommand();
            command.CommandTimeout = 5000;
            command.Parameters.Add(new SQLiteParameter("path", path.ToLower() + Path.DirectorySeparatorChar + "%"));
            command.CommandText = "UPDATE directories SET root = 0 WHERE path LIKE ?";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Removes a folder and it's wallpapers from the database.
        /// </summary>
        protected bool RemoveFolder(DirectoryInfo directory, SQLiteConnection sqlDB)
        {
            // A folder nested inside another known folder is refused with false, so only top-level
            // folders are removed this way.
            if (DatabaseFolderParentExists(directory.FullName, sqlDB))
                return false;
            
            // Database rows go first. Then queued file events under the folder are dropped, so the
            // worker does not re-add those files. Then the folder's watchers are stopped.
            DatabaseFolderRemove(directory.FullName, true, sqlDB);
            PurgeWallpaperQueue(directory.FullName);
            WatcherRemove(directory);
            
            return true;
        }

        /// <summary>
        /// Gets a list of wallpapers stored in the database.
        /// </summary>
        /// <param name="search">A string specifying a search pattern. "\%" is not supported, only "%" is.</param>
        /// <param name="ignored">"true" - returns ignored wallpapers; "false" - retruns "not ignored" wallpapers only.</param>
        protected WallpaperInfo[] GetWallpapers(string search, bool ignored, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            SQLiteDataReader result;
            List<WallpaperInfo> wallpapers = new List<WallpaperInfo>();
            string whereClause, ignoredClause;

            command.CommandTimeout = 5000;

            #region whereclause
            if (search.Length > 0)
            {
                // A search with an image suffix is treated as one file and matched exactly:
                // c:\pics\a.jpg gives directory c:\pics and filename a.jpg. Any other text is a
                // LIKE pattern on directory, so callers add '%' themselves to include subfolders.
                if (ValidateImageExtension(search))
                {
                    command.Parameters.Add(new SQLiteParameter("directory"));
                    command.Parameters.Add(new SQLiteParameter("filename"));
                    whereClause = " WHERE directory = ? AND filename = ?";

                    command.Parameters["directory"].Value = Path.GetDirectoryName(search).ToLower();
                    command.Parameters["filename"].Value = Path.GetFileName(search).ToLower();
                }
                else
                {
                    command.Parameters.Add(new SQLiteParameter("directory"));
                    whereClause = " WHERE directory LIKE ?";

                    command.Parameters["directory"].Value = search.ToLower();
                }
            }
            else
                whereClause = "";
            #endregion

            ignoredClause = "";
            // With ignored set to true no filter is added, so flagged and unflagged rows are both
            // returned; false keeps only rows with ignored = 0.
            if (!ignored)
                ignoredClause = whereClause.Length == 0 ? " WHERE ignored = 0" : " AND ignored = 0";

            // Sorted by directory, then filename; the full path is rebuilt with Path.Combine from
            // the two columns.
            command.CommandText = "SELECT filename, directory, count, ignored, lastaccess FROM wallpapers" + whereClause + ignoredClause + " ORDER BY directory, filename";

            result = command.ExecuteReader();

            while (result.Read())
                wallpapers.Add(new WallpaperInfo(Path.Combine(result.GetString(1), result.GetString(0)), result.GetInt32(3) == 1, result.GetInt64(4), result.GetInt32(2)));
            result.Close();

            return wallpapers.ToArray();
        }

        /// <summary>
        /// Checks to see if a specified wallpaper exists in the database or not.
        /// </summary>
        /// <param name="path">The full path of the file whos existance you want to check</param>
        protected bool WallpaperExists(string path, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            SQLiteDataReader result;

            command.CommandTimeout = 5000;

            FileInfo file = new FileInfo(path);
            bool retVal = false;

            // A file missing on disk reports false without any query, even when a row for it still
            // exists.
            if (!file.Exists)
                return false;

            command.Parameters.Add(new SQLiteParameter("filename", file.Name.ToLower()));
            command.Parameters.Add(new SQLiteParameter("directory", file.Directory.FullName.ToLower()));
            command.CommandText = "SELECT directory, filename FROM wallpapers WHERE filename = ? AND directory = ?";

            result = command.ExecuteReader();
            // Any matching row sets the result, so duplicate rows make no difference.
            while (result.Read())
                retVal = true;
            result.Close();
            return retVal;
        }

        /// <summary>
        /// Adds the given file to the wallpapers table in teh database.
        /// </summary>
        /// <param name="path">Path of the file to add.</param>
        /// <param name="count">The play count of the wallpaper.  Pass a value below 1 so the function can generate a play count.</param>
        protected void DatabaseWallpaperAdd(string path, int count, SQLiteConnection sqlDB)
        {
            // Non-image files are skipped without notice, so callers can pass any created file.
            if (!ValidateImageExtension(path.ToLower()))
                return;

            SQLiteCommand command = sqlDB.CreateCommand();

            command.CommandTimeout = 5000;

            FileInfo fileInfo = new FileInfo(path);
            DirectoryInfo dirInfo = fileInfo.Directory;

            // A count below 1 is derived from the threshold: counts 2, 3, 3 give NextCount 3, so
            // the new image gets 2 and is eligible on the next pick. With the table empty, it gets
            // 1.
            if (count < 1)
                count = Count(-1, true, sqlDB) > 0 ? NextCount(sqlDB) - 1 : 1;//check for an empty collection again, to avoid negative counts.

            command.Parameters.Add(new SQLiteParameter("directory", dirInfo.FullName.ToLower()));
            command.Parameters.Add(new SQLiteParameter("filename", fileInfo.Name.ToLower()));
            // Only the count and the FILETIME tick value are concatenated; the path parts are
            // passed as parameters.
            command.CommandText = "INSERT INTO wallpapers (directory, filename, count, lastaccess, ignored) VALUES(" +
                                  "?, ?, " +
                                  count + ", " + DateTime.Now.ToFileTimeUtc() + ", 0)";

            // The event fires only when a row was actually inserted and someone is subscribed.
            if (command.ExecuteNonQuery() > 0 && WallpaperChanged != null)
                WallpaperChanged(this, new WallpaperEventArgs(new FileInfo(path), count, OperationType.Add));
        }

        /// <summary>
        /// Adds an array of wallpapers to the database
        /// </summary>
        /// <param name="images">Array of files to add</param>
        protected void DatabaseWallpaperAdd(string[] images, SQLiteConnection sqlDB)
        {
            // All inserts share one transaction, so a large folder scan commits once. The using
            // blocks dispose both objects if an insert throws, and an uncommitted transaction is
            // rolled back when disposed.
            using (SQLiteTransaction transaction = sqlDB.BeginTransaction())
            using (SQLiteCommand command = new SQLiteCommand(sqlDB))
            {
                // Every new file gets the current threshold itself. Example: counts 3, 3 give 4,
                // so new files get 4; the next NextCount is then 4, and the older images at 3 are
                // picked before the new ones.
                int count = NextCount(sqlDB);
                command.CommandText = "INSERT INTO wallpapers (directory, filename, count, lastaccess, ignored) VALUES (?, ?, ?, ?, ?)";

                command.Parameters.Add(new SQLiteParameter("directory"));
                command.Parameters.Add(new SQLiteParameter("filename"));
                command.Parameters.Add(new SQLiteParameter("count"));
                command.Parameters.Add(new SQLiteParameter("lastaccess"));
                command.Parameters.Add(new SQLiteParameter("ignored"));

                foreach (String curFile in images)
                {
                    // Skips non-images and files already in the table, which lets the startup
                    // rescan keep existing counts; WallpaperExists also reports false for files no
                    // longer on disk.
                    if (!ValidateImageExtension(curFile) || WallpaperExists(curFile, sqlDB))
                        continue;
                   
                    command.Parameters["directory"].Value = Path.GetDirectoryName(curFile).ToLower();
                    command.Parameters["filename"].Value = Path.GetFileName(curFile).ToLower();
                    command.Parameters["count"].Value = count;
                    command.Parameters["lastaccess"].Value = DateTime.Now.ToFileTimeUtc();
                    command.Parameters["ignored"].Value = 0;
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Renames the file at the specified path to what is specified in newPath
        /// <param name="oldPath">Old path to the file</param>
        /// <param name="newPath">New path to the file</param>
        /// </summary>
        protected void DatabaseWallpaperRename(String oldPath, String newPath, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand(); 

            command.CommandTimeout = 5000;
            
            command.Parameters.Add(new SQLiteParameter("newDir"));
            command.Parameters.Add(new SQLiteParameter("newFileName"));
            command.Parameters.Add(new SQLiteParameter("oldDir"));
            command.Parameters.Add(new SQLiteParameter("oldFileName"));
            
            // Matches the old row by its lowercased directory and filename and moves it. count,
            // lastaccess and ignored are untouched, so the play history follows the file.
            command.CommandText = "UPDATE wallpapers SET directory = ?, filename = ? WHERE directory = ? AND filename = ?";
            command.Parameters["newDir"].Value = Path.GetDirectoryName(newPath).ToLower();
            command.Parameters["newFileName"].Value = Path.GetFileName(newPath).ToLower();
            command.Parameters["oldDir"].Value = Path.GetDirectoryName(oldPath).ToLower();
            command.Parameters["oldFileName"].Value = Path.GetFileName(oldPath).ToLower();

            // A file with no row under its old name, such as a download renamed from its
            // temporary name, is added under the new name instead.
            if (command.ExecuteNonQuery() == 0)
                DatabaseWallpaperAdd(newPath, 0, sqlDB);

            // Raised whether or not a row matched the old path.
            if (WallpaperUpdated != null)
                WallpaperUpdated(this, new WallpaperRenamedEventArgs(new FileInfo(oldPath), new FileInfo(newPath), OperationType.Update));
        }

        /// <summary>
        /// Sets the "ignore" flag in the database
        /// </summary>
        /// <param name="path">Path of a wallpaper to update</param>
        /// <param name="ignored">Ignore flag - "1" hides wallpaper from selection, "0" uses wallpaper for selection</param>
        protected void DatabaseWallpaperIgnore(String path, bool ignored, SQLiteConnection sqlDB)
        {
            int isIgnored = ignored ? 1 : 0;
            // Same rule as for folders: ignoring sets count to the current threshold, and
            // un-ignoring leaves it as it is.
            String updateCount = ignored ? ", count = " + NextCount(sqlDB) : "";
            
            SQLiteCommand command = sqlDB.CreateCommand();
            
            command.CommandTimeout = 5000;
            command.Parameters.Add(new SQLiteParameter("directory"));
            command.Parameters.Add(new SQLiteParameter("filename"));

            command.CommandText = "UPDATE wallpapers SET ignored = " + isIgnored + updateCount +
                                  " WHERE directory = ? AND filename = ?";

            command.Parameters["directory"].Value = Path.GetDirectoryName(path).ToLower();
            command.Parameters["filename"].Value = Path.GetFileName(path).ToLower();
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Removes a wallpaper from the database
        /// </summary>
        /// <param name="pathQuery">Path to the file</param>
        protected void DatabaseWallpaperRemove(String pathQuery, SQLiteConnection sqlDB)
        {
            SQLiteCommand command = sqlDB.CreateCommand();
            int rowsChanged = 0;
            
            command.CommandTimeout = 5000;            
            command.Parameters.Add(new SQLiteParameter("directory", Path.GetDirectoryName(pathQuery).ToLower()));
            command.Parameters.Add(new SQLiteParameter("filename", Path.GetFileName(pathQuery).ToLower()));

            command.CommandText = "DELETE FROM wallpapers WHERE directory = ? AND filename = ?";

            rowsChanged = command.ExecuteNonQuery();

            // The event's count argument is the number of deleted rows. It is 0 when the path was
            // not in the table, and the event is still raised then.
            if (rowsChanged > -1 && WallpaperChanged != null)
                WallpaperChanged(this, new WallpaperEventArgs(new FileInfo(pathQuery), rowsChanged, OperationType.Remove));
        }
        #endregion

        #region protected - worker functions
        /// <summary>
        /// Starts the background worker thread if its not running.  If one is running nothing is done.
        /// </summary>
        public void WorkerStart()
        {
            // A new thread is created only when no worker is running, including after the last one
            // has finished; one that sleeps or waits still runs. The pending work lives in the
            // queues, not in the thread.
            lock (folderQueue)
            {
                if (!workerRunning)
                {
                    workerRunning = true;
                    dbWorker = new Thread(Worker_ProcessQueue);
                    dbWorker.Start();
                }
            }
        }

        /// <summary>
        /// Background function which processes the folder queue, and wallpaper queue, if empty, respectivly.
        /// </summary>
        protected void Worker_ProcessQueue()
        {
            // Uses its own connection, separate from mainDBConnection, and coordinates with the
            // rest of the class through the synchronized queues rather than dbLock.
            SQLiteConnection workerDBConn = new SQLiteConnection("Data Source=" + databaseFile + ";Version=3;New=False;Compress=True;");           
            try
            {
                workerDBConn.Open();

                // The first run purges rows whose folders or files vanished while the program was
                // closed.
                if (!startupScan)
                    Worker_RemoveInvalidEntries(workerDBConn);
                startupScan = true;

                // Loops until both queues are empty, because watcher threads can keep enqueuing while
                // it works.
                while (folderQueue.Count > 0 || wallpaperQueue.Count > 0)
                {
                    // Folder events are always handled before any file event, and the inner wallpaper
                    // loop stops as soon as a folder event arrives.
                    while (folderQueue.Count > 0)
                    {
                        FolderEventArgs folderEA = (FolderEventArgs)folderQueue.Dequeue();
                        FolderInfo folder = folderEA.Folder;

                        switch (folderEA.Operation)
                        {
                            case OperationType.Add:
                                // Files are inserted before the folder row. DatabaseFolderAdd then
                                // sets folder.IsRoot, which decides below whether a watcher starts, so
                                // a subfolder created under a watched root gets no watcher of its own.
                                DatabaseWallpaperAdd(
                                    Directory.GetFiles(folder.FullName, "*.*", SearchOption.AllDirectories),
                                    workerDBConn);
                                DatabaseFolderAdd(folder, workerDBConn);

                                if (folder.IsRoot)
                                    WatcherStart(folder.FullName);
                            
                                // Listeners receive the original queued args, whose IsRoot now holds
                                // the recomputed value.
                                if (FolderChanged != null)
                                    FolderChanged(this, folderEA);

                                break;

                            case OperationType.Remove:
                                // A root stops being watched before its rows and its subfolders' rows
                                // are deleted.
                                if (folder.IsRoot)
                                    WatcherRemove(new DirectoryInfo(folder.FullName));
                            
                                DatabaseFolderRemove(folder.FullName, true, workerDBConn);
                                break;

                            case OperationType.Update:
                                // watcher_Renamed always enqueues folder updates as
                                // FolderUpdatedEventArgs, so this cast holds.
                                FolderUpdatedEventArgs folderRenamedEA = (FolderUpdatedEventArgs)folderEA;
                                DatabaseFolderRename(folderRenamedEA.OldDirectory.FullName, folderRenamedEA.Folder.FullName, workerDBConn);
                                break;
                        }
                    }

                    while (wallpaperQueue.Count > 0 && folderQueue.Count == 0)
                    {
                        WallpaperEventArgs wallpaperEA = (WallpaperEventArgs)wallpaperQueue.Dequeue();
                        switch (wallpaperEA.operation)
                        {
                            case OperationType.Add:
                                // Adds only files that are still on disk and not already stored;
                                // GetWallpapers with an image path matches that one file.
                                if (wallpaperEA.File.Exists && GetWallpapers(wallpaperEA.File.FullName, true, workerDBConn).Length == 0)
                                    DatabaseWallpaperAdd(wallpaperEA.File.FullName, wallpaperEA.Count, workerDBConn);
                                break;

                            case OperationType.Remove:
                                DatabaseWallpaperRemove(wallpaperEA.File.FullName, workerDBConn);

                                //this hack tries to detect a wallpaper rename by taking the remove event and examining the following enter events for the same filename.
                                if (wallpaperQueue.Count == 0)
                                    Thread.Sleep(100);
                                // The 100 ms pause is taken only when nothing else is queued; it gives
                                // the watcher time to enqueue the matching Created event.
                                if (wallpaperQueue.Count > 0)
                                {
                                    WallpaperEventArgs nextWallpaperArgs = (WallpaperEventArgs)wallpaperQueue.Peek();
                                
                                    // A following Add with the same file name, compared
                                    // case-insensitively, is consumed here and inserted, whatever
                                    // folder it is in.
                                    if (nextWallpaperArgs.operation == OperationType.Add &&
                                        nextWallpaperArgs.File.Name.ToLower().Equals(wallpaperEA.File.Name.ToLower())) 
                                    {
                                        nextWallpaperArgs = (WallpaperEventArgs)wallpaperQueue.Dequeue();

                                        if (nextWallpaperArgs.File.Exists && GetWallpapers(nextWallpaperArgs.File.FullName, true, workerDBConn).Length == 0)
                                            DatabaseWallpaperAdd(nextWallpaperArgs.File.FullName, nextWallpaperArgs.Count, workerDBConn);
                                    }
                                }
                                break;

                            case OperationType.Update:
                                WallpaperRenamedEventArgs wpEA = (WallpaperRenamedEventArgs)wallpaperEA;
                                // The rename runs only when the new file exists and has no row yet;
                                // otherwise the event is dropped.
                                if (wpEA.File.Exists && GetWallpapers(wpEA.File.FullName, true, workerDBConn).Length == 0)
                                    DatabaseWallpaperRename(wpEA.OldFile.FullName, wpEA.File.FullName, workerDBConn);
                                break;
                       }
                    }
                }
            }
            // A failing event, such as a folder gone or unreadable by the time it is scanned, ends
            // this run rather than the process.
            catch { }
            finally
            {
                // Closes the worker's own connection once both queues are empty, or after a failure.
                workerDBConn.Close();
            }

            // Events queued while this thread still counted as running, after its last look at the
            // queues, get a new worker.
            lock (folderQueue)
                workerRunning = false;
            if (folderQueue.Count > 0 || wallpaperQueue.Count > 0)
                WorkerStart();
        }

        /// <summary>
        /// Removes items from the wallpaperQueue that are a child of the specified directory.
        /// </summary>
        protected void PurgeWallpaperQueue(string dir)
        {
            // Drains the queue and puts back, in their original order, the events whose lowercased
            // full path is not under dir. The queue's lock is held throughout, so watcher threads
            // that enqueue meanwhile wait, and their events land after the kept ones.
            Queue tmpQueue = new Queue();
            lock (wallpaperQueue.SyncRoot)
            {
                while (wallpaperQueue.Count > 0)
                {
                    WallpaperEventArgs curItem = (WallpaperEventArgs)wallpaperQueue.Dequeue();
                    if (!curItem.File.FullName.ToLower().StartsWith(dir.ToLower() + Path.DirectorySeparatorChar))
                        tmpQueue.Enqueue(curItem);
                }
                foreach (object curItem in tmpQueue)
                    wallpaperQueue.Enqueue(curItem);
            }
        }

        /// <summary>
        /// Removes root folders and wallpapers that cant be found on disk from the database.
        /// </summary>
        protected void Worker_RemoveInvalidEntries(SQLiteConnection sqlDB)
        {
            // allFolders collects the folders removed during this pass.
            List<FolderInfo> allFolders = new List<FolderInfo>();

            foreach (FolderInfo folder in GetFolders("", false, false, sqlDB))
            {
                bool rootHasBeenRemoved = false;

                foreach (FolderInfo removedRoot in allFolders)
                {
                    // A folder under one already removed was deleted along with it, because
                    // removal is recursive, so it is skipped.
                    if (folder.FullName.ToLower().StartsWith(removedRoot.FullName.ToLower() + Path.DirectorySeparatorChar))
                        rootHasBeenRemoved = true;
                }

                // Folders that still exist on disk are kept, even when they are empty.
                if (!rootHasBeenRemoved && !Directory.Exists(folder.FullName))
                {
                    DatabaseFolderRemove(folder.FullName, true, sqlDB);
                    allFolders.Add(folder);
                }
            }

            // Then every wallpaper row, ignored ones included, is checked against the disk and the
            // extension list; the folder removal above has already dropped the rows of vanished
            // folders.
            foreach (WallpaperInfo wp in GetWallpapers("", true, sqlDB))
                if (!File.Exists(wp.FullName) || !ValidateImageExtension(wp.FullName))
                    DatabaseWallpaperRemove(wp.FullName, sqlDB);


        }

        #endregion

        #region protected - filesystem watching functions

        /// <summary>
        /// Sets up all the file system watcher objects.
        /// A FileSystemWatcher object is allocated for each root folder in the database that exists on disk.
        /// </summary>
        private void WatcherInitialize(SQLiteConnection sqlDB)
        {
            // Roots missing on disk get no watcher; their rows remain until the worker's first
            // cleanup.
            foreach (FolderInfo folder in GetRootFolders(sqlDB))
            {
                if (Directory.Exists(folder.FullName))
                    WatcherStart(folder.FullName);
            }
        }

        /// <summary>
        /// Adds a new FileSystemWatcher object to the list of active watchers
        /// </summary>
        /// <param name="path">Path to the folder being tracked</param>
        protected void WatcherStart(string path)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(path); 
          
            //override any root watchers with new ones.
            if (rootWatchers.Contains(directoryInfo.FullName.ToLower()))
            {
                ((FileSystemWatcher)rootWatchers[directoryInfo.FullName.ToLower()]).Dispose();
                rootWatchers.Remove(directoryInfo.FullName.ToLower());
            }

            // Watches file and directory names across the whole tree, so creates, deletes and
            // renames anywhere under the root raise events; content changes do not.
            FileSystemWatcher watcher = new FileSystemWatcher(directoryInfo.FullName);
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName;
            watcher.IncludeSubdirectories = true;
            watcher.Created += new FileSystemEventHandler(watcher_Created);
            watcher.Deleted += new FileSystemEventHandler(watcher_Deleted);
            watcher.Renamed += new RenamedEventHandler(watcher_Renamed);
            // From here, events arrive on thread-pool threads in the handlers below.
            watcher.EnableRaisingEvents = true;

            //add a root watcher if it exists
            if (!rootWatchers.Contains(directoryInfo.FullName.ToLower()))
            {
                // A watcher on the folder itself cannot report its own deletion or rename, so one
                // is placed on the parent, filtered to this folder's name and to directory events
                // only.
                FileSystemWatcher rootWatcher = new FileSystemWatcher(directoryInfo.Parent.FullName);
                rootWatcher.NotifyFilter = NotifyFilters.DirectoryName;
                rootWatcher.Filter = directoryInfo.Name;
                rootWatcher.IncludeSubdirectories = false;
                rootWatcher.Deleted += new FileSystemEventHandler(watcher_Deleted);
                rootWatcher.Renamed += new RenamedEventHandler(watcher_Renamed);
                rootWatcher.EnableRaisingEvents = true;

                // Keyed by the root's own path, so every root under a given parent gets one.
                rootWatchers.Add(directoryInfo.FullName.ToLower(), rootWatcher);
            }

            // Hashtable.Add throws if this lowercased path already has a watcher, so each root
            // must be started only once; AddFolder's duplicate check keeps it that way.
            watchers.Add(path.ToLower(), watcher);
        }

        /// <summary>
        /// Removes a FileSystemWatcher object from the list of active watchers
        /// </summary>
        /// <param name="directoryInfo">Folder whose watcher is removed</param>
        protected void WatcherRemove(DirectoryInfo directoryInfo)
        {
            // The Hashtable indexer returns null for a missing key and Remove ignores one, so
            // removing an unwatched folder does nothing.
            FileSystemWatcher watcher = (FileSystemWatcher)watchers[directoryInfo.FullName.ToLower()];
            if (watcher != null)
                watcher.Dispose();
            watchers.Remove(directoryInfo.FullName.ToLower());

            //remove the root watchers
            watcher = (FileSystemWatcher)rootWatchers[directoryInfo.FullName.ToLower()];
            // The root's own watcher on its parent folder is disposed and dropped as well.
            if (watcher != null)
                watcher.Dispose();

            rootWatchers.Remove(directoryInfo.FullName.ToLower());
        }

        /// <summary>
        /// FileSystemWatcher.Created event handler
        /// </summary>
        protected void watcher_Created(object sender, FileSystemEventArgs e)
        {
            // Both checks run because the event does not say whether the path is a file or a
            // directory. A path already gone by now matches neither, and only WorkerStart runs.
            if (Directory.Exists(e.FullPath))
                folderQueue.Enqueue(new FolderEventArgs(new FolderInfo(e.FullPath), OperationType.Add));

            // A count of 0 lets DatabaseWallpaperAdd derive the play count from the threshold.
            if (File.Exists(e.FullPath))
                wallpaperQueue.Enqueue(new WallpaperEventArgs(new FileInfo(e.FullPath), 0, OperationType.Add));

            WorkerStart();
        }

        /// <summary>
        /// FileSystemWatcher.Deleted event handler
        /// </summary>
        protected void watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // The path is gone from disk, so its kind is taken from its suffix and the database. An
            // image path matched by GetWallpapers queues a file removal that carries the row's
            // count; any other path would match a folder's rows. The public lookups take dbLock
            // on this watcher thread.
            WallpaperInfo[] wallpapers = GetWallpapers(e.FullPath, true);
            if (wallpapers.Length > 0 && ValidateImageExtension(e.FullPath))
            {
                wallpaperQueue.Enqueue(new WallpaperEventArgs(new FileInfo(e.FullPath), wallpapers[0].Count, OperationType.Remove));
                WorkerStart();
                return;
            }
            
            // Otherwise, an exact folder match from either table queues a folder removal; a path
            // that matches neither is ignored.
            FolderInfo[] folders =  GetFolders(e.FullPath, false);
            if (folders.Length > 0)
            {
                folderQueue.Enqueue(new FolderEventArgs(folders[0], OperationType.Remove));
                WorkerStart();
            }
        }

        /// <summary>
        /// FileSystemWatcher.Renamed event handler
        /// </summary>
        protected void watcher_Renamed(object sender, RenamedEventArgs e)
        {
            // OldFullPath no longer exists on disk, so the new path's kind decides between a
            // folder rename and a file rename.
            if (Directory.Exists(e.FullPath))
                folderQueue.Enqueue(new FolderUpdatedEventArgs(new FolderInfo(e.OldFullPath), new FolderInfo(e.FullPath), OperationType.Update));
            
            if (File.Exists(e.FullPath))
                wallpaperQueue.Enqueue(new WallpaperRenamedEventArgs(new FileInfo(e.OldFullPath), new FileInfo(e.FullPath), OperationType.Update));

            WorkerStart();
        }

        #endregion
    }
}
