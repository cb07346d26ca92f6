/*
 * Builds one spanned desktop background from random pictures, one per monitor, and keeps a folder
 * tree with per-folder picture counts in step with a background folder watcher. Load reads the XML
 * settings, starts the watcher, fills the tree and menus, registers hotkeys and then picks,
 * validates and applies a wallpaper set. Every route that changes the picture runs through
 * settings.currentWallpapers, which holds one path per screen index, and then SetWallpapers. This
 * includes the timer, the menus, the hotkeys and display changes. Watcher events are moved onto
 * the UI thread before they edit the tree and the folderWPCount cache. Settings are written back
 * to XML when the form closes.
 */
using Velravan.Utilities;
using Velravan.Utilities.Display;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Velravan.Wallpapers
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Orders tree nodes by Name, which in this form always holds a folder's lower-cased full
        /// path, so the order is by path rather than by the displayed "name (count)" text.
        /// </summary>
        private class TreeComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return ((TreeNode)x).Name.CompareTo(((TreeNode)y).Name);
            }
        }

        /// <summary>
        /// SetWallpapers overwrites this bitmap each time it renders, and the spanned desktop
        /// background is then set from it.
        /// </summary>
        private System.IO.FileInfo tempWallpaperFile;
        private System.IO.FileInfo settingsFile;
        /// <summary>
        /// Loaded by loadSettings and saved in MainWindow_Closing; currentWallpapers is meant to
        /// hold one path per Screen.AllScreens index.
        /// </summary>
        public Settings settings;
        private System.Timers.Timer cycleTimer;
        /// <summary>
        /// Source of every wallpaper path, count and folder list used here. Its events drive the
        /// tree updates, and it is disposed when the form closes.
        /// </summary>
        private WallpaperFolderWatcher wpm;

        //used to store directories and the amount of wallpaper's they contain
        private Hashtable folderWPCount = new Hashtable();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: settings must exist before the watcher, timer and hotkeys read them,
        /// and the watcher must be started before the tree, counts and random picks query it.
        /// </summary>
        private void MainWindow_Load(object sender, EventArgs e)
        {

            this.tempWallpaperFile = new System.IO.FileInfo(System.IO.Path.Combine(Velravan.Utilities.SystemUtil.GetUserDataPath(), "temporaryWallpaper.bmp"));
            this.settingsFile = new System.IO.FileInfo(System.IO.Path.Combine(Velravan.Utilities.SystemUtil.GetUserDataPath(), "settings.xml"));

            //load settings OR generate new if any problems exist 
            loadSettings();

            //prepare wallpaper folder manager
            wpm = new WallpaperFolderWatcher();
            // FolderUpdated shares the FolderChanged handler, which tells a rename apart by
            // OperationType.Update and casts to FolderUpdatedEventArgs.
            wpm.WallpaperChanged += new WallpaperHandler(wpm_WallpaperChanged);
            wpm.FolderChanged += new FolderHandler(wpm_FolderChanged);
            wpm.FolderUpdated += new FolderRenamedHandler(wpm_FolderChanged);
            wpm.WorkerStart();

            // A static system event that survives the form; DisplayChanged resizes the wallpaper
            // array when monitors are added or removed.
            SystemEvents.DisplaySettingsChanged += new EventHandler(DisplayChanged);

            // Registers the image under the key "folder", which AddFolderToTree assigns to every
            // node's ImageKey.
            this.imageList2.Images.Add("folder", Properties.Resources.folder);
            this.treeView1.ImageList = this.imageList2;
            this.treeView1.TreeViewNodeSorter = new TreeComparer();

            //populate folder list
            populateTree();

            //update menu
            this.menuScreens_Populate();

            //register hotkeys
            this.registerHotkeys();

            //prepare cycling timer
            this.cycleTimer = new System.Timers.Timer();
            // AutoReset keeps the timer firing at every interval until cycling is switched off;
            // Elapsed is raised by System.Timers.Timer and handed to the form's thread, as the
            // menus and hotkeys that also change the wallpapers run there.
            cycleTimer.Elapsed += new System.Timers.ElapsedEventHandler(cycleTimer_Elapsed);
            cycleTimer.SynchronizingObject = this;
            cycleTimer.AutoReset = true;
            cycleTimer.Interval = this.settings.TimerInterval;

            // Cycling starts automatically only when the watcher reports at least one wallpaper.
            if (this.settings.cycleAtStartup && this.wpm.Count() > 0)
                cycleTimer.Enabled = true;

            //either pick a suitable current wallpaper OR set the new wallpaper
            if (this.settings.currentWallpapers == null || this.settings.currentWallpapers.Length != Screen.AllScreens.Length)
                this.GetRandomWallpapers();
           
            // A saved set of the right size is reused; any missing or unsupported files in it are
            // replaced before the desktop is drawn.
            this.ValidateCurrentWallpapers();
            this.SetWallpapers();

        }

        /// <summary>
        /// Falls back to default Settings when the file is absent or cannot be read; on a read
        /// error the message is shown first, so one bad file costs the saved settings but does not
        /// stop startup.
        /// </summary>
        private void loadSettings() {

            if (System.IO.File.Exists(this.settingsFile.FullName)) {

                try {
                    settings = (Settings)Velravan.Utilities.XmlSettings.loadXml(this.settingsFile.FullName, typeof(Settings));
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message, "Unable to load settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    settings = new Settings();
                }

            } else {
                settings = new Settings();
            }
        }

        /// <summary>
        /// Hiding here, rather than in Load, runs after the form has first been shown, so
        /// minimizeOnStartup leaves only the tray icon.
        /// </summary>
        private void MainWindow_Shown(object sender, EventArgs e) {

            if (this.settings.minimizeOnStartup) {
                this.Visible = false;
                this.trayIcon.Visible = true;
            }
        }

        /// <summary>
        /// The array is resized before SetWallpapers so there is one path per current screen, and
        /// the per-screen menus are rebuilt because their item count follows the screen count.
        /// </summary>
        private void DisplayChanged(object sender, EventArgs e) {

            //screens may have been added or removed, so add or
            //remove wallpapers from our current array
            this.updateWallpapers();

            //change the wallpaper if the options say
            if (this.settings.setWallpaperOnDisplayChange)
                this.SetWallpapers();

            //update menu
            this.menuScreens_Populate();
        }

        /// <summary>
        /// Keeps currentWallpapers the same length as Screen.AllScreens: a shrink keeps the first
        /// entries, and a growth keeps every existing entry and fills the new slots with random
        /// picks. An empty or null array is left alone.
        /// </summary>
        private void updateWallpapers() {

            if (this.settings.currentWallpapers == null || this.settings.currentWallpapers.Length == 0) {
                
                //can't update anything if the array is null or empty

            } else if (Screen.AllScreens.Length < this.settings.currentWallpapers.Length) {

                //remove wallpapers (screens were removed)
                string[] newWallpaperArray = this.settings.currentWallpapers;
                // Example: 3 saved paths and 2 screens gives a 2-slot array holding paths 0 and 1;
                // the third is dropped.
                this.settings.currentWallpapers = new string[Screen.AllScreens.Length];

                for (int i = 0; i < Screen.AllScreens.Length; i++) {
                    this.settings.currentWallpapers[i] = newWallpaperArray[i];
                }

            } else if (Screen.AllScreens.Length > this.settings.currentWallpapers.Length) {

                //add wallpapers (screens were added)
                string[] newWallpaperArray = this.settings.currentWallpapers;
                this.settings.currentWallpapers = new string[Screen.AllScreens.Length];

                for (int i = 0; i < newWallpaperArray.Length; i++) {
                    this.settings.currentWallpapers[i] = newWallpaperArray[i];
                }

                // Example: 1 saved path and 3 screens keeps slot 0 and fills slots 1 and 2 with
                // new random wallpapers; with none to pick, a slot stays empty.
                for (int i = newWallpaperArray.Length; i < Screen.AllScreens.Length; i++) {
                    this.settings.currentWallpapers[i] = this.wpm.GetRandomWallpaper()?.FullName;
                }
            }
        }

        /// <summary>
        /// Keeps the status bar, node text and cached counts in step as single files appear or
        /// vanish. When raised off the UI thread it re-invokes itself through Invoke and returns,
        /// so the tree is only touched on its own thread.
        /// </summary>
        private void wpm_WallpaperChanged(object sender, WallpaperEventArgs e) {
            if (this.treeView1.InvokeRequired) {
                WallpaperHandler wph = new WallpaperHandler(this.wpm_WallpaperChanged);
                object[] args = { sender, e };
                this.treeView1.Invoke(wph, args);
                return;
            }

            // Node keys are lower-cased full paths, so the parent directory is lower-cased before
            // the Find and count lookups.
            this.toolStripStatusLabel1.Text = (e.operation == OperationType.Add) ? ("Wallpaper added: " + e.File) : ("Wallpaper removed: " + e.File);

            //Update the folder list
            string parentDir = e.File.Directory.FullName.ToLower();

            //get current count
            int count = this.GetCount(parentDir);

            // Exactly one match means the folder is already shown; otherwise an Add creates the
            // node, and a Remove for an unshown folder needs no tree change.
            TreeNode[] found = this.treeView1.Nodes.Find(parentDir, true);
            if (found.Length == 1) {

                switch (e.operation) {
                    case OperationType.Add:
                        found[0].Text = e.File.Directory.Name + " (" + ++count + ")";
                        this.IncrementCount(parentDir, 1);

                        break;
                    case OperationType.Remove:

                        // A nested folder whose last picture goes is dropped from the tree, but a
                        // top-level folder (Level 0) stays and shows a count of 0. Example: count
                        // 1 on a Level 1 node removes it; count 3 becomes "(2)".
                        if (count - 1 == 0 && found[0].Level > 0) {

                            this.RemoveFolderFromTree(parentDir);

                        } else {

                            found[0].Text = e.File.Directory.Name + " (" + --count + ")";
                            this.IncrementCount(parentDir, -1);

                        }

                        break;
                }
            } else {

                //add folder to list
                switch (e.operation) {
                    case OperationType.Add:
                        this.folderWPCount.Remove(parentDir);
                        this.AddFolderToTree(e.File.DirectoryName, false);
                        break;
                    case OperationType.Remove:
                        break;
                }
            }
        }

        /// <summary>
        /// Added and renamed folders are rescanned recursively, because a new or moved directory
        /// can bring subfolders with it, and each one is added or refreshed in the tree before it
        /// is re-sorted.
        /// </summary>
        private void wpm_FolderChanged(object sender, FolderEventArgs e) {
            if (this.treeView1.InvokeRequired) {
                FolderHandler fh = new FolderHandler(this.wpm_FolderChanged);
                object[] args = { sender, e };
                this.treeView1.Invoke(fh, args);
                return;
            }

            if (e.Operation == OperationType.Add) {

                //this directory may contain new directories - scan dir for new subdirectories
                //add those subdirectories to list
                FolderInfo[] newDirs = wpm.GetFolders(e.Folder.FullName, true);
                foreach (FolderInfo fi in newDirs) {
                    this.AddFolderToTree(fi.FullName, fi.IsIgnored);
                }

                this.treeView1.Sort();
            }

            if (e.Operation == OperationType.Update) {

                //update
                FolderUpdatedEventArgs fea = (FolderUpdatedEventArgs)e;

                // The old path is lower-cased to match node keys; RemoveFolderFromTree removes
                // every node with that key and its cached count before the new location is
                // scanned.
                string oldfname = fea.OldDirectory.FullName.ToLower();
                
                //remove old directory
                this.RemoveFolderFromTree(oldfname);

                //this directory may contain new directories - scan dir for new subdirectories
                //add those subdirectories to list
                FolderInfo[] newDirs = wpm.GetFolders(fea.Folder.FullName, true);
                foreach (FolderInfo fi in newDirs) {
                    this.AddFolderToTree(fi.FullName,fi.IsIgnored);
                }

                this.treeView1.Sort();
            }

            if (e.Operation == OperationType.Remove) {

                this.RemoveFolderFromTree(e.Folder.FullName);
            }
        }

        /// <summary>
        /// Makes up to 20 random replacements per slot for a path that is missing or fails the
        /// watcher's extension check. It returns false at the first slot that is still bad, such
        /// as one left empty when there is nothing to pick, and slots already replaced keep their
        /// new paths.
        /// </summary>
        private bool ValidateCurrentWallpapers() {

            for (int i = 0; i < this.settings.currentWallpapers.Length; i++) {

                //if a file doesn't exist anymore
                //get a new wallpaper
                for (int attempts = 0; attempts < 20 && (!File.Exists(this.settings.currentWallpapers[i]) || !this.wpm.ValidateImageExtension(this.settings.currentWallpapers[i])); attempts++) {
                    this.settings.currentWallpapers[i] = this.wpm.GetRandomWallpaper()?.FullName;
                }

                //We can't proceed if a problem persists
                if (!File.Exists(this.settings.currentWallpapers[i]) || !this.wpm.ValidateImageExtension(this.settings.currentWallpapers[i])) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the whole set with one fresh random pick per screen; as soon as the watcher
        /// returns null the array becomes empty, which SetWallpapers treats as nothing to show.
        /// </summary>
        private void GetRandomWallpapers() {
            //gets a random wallpaper for each screen
            Screen[] screens = Screen.AllScreens;
            this.settings.currentWallpapers = new string[screens.Length];

            for (int i = 0; i < screens.Length; i++) {

                WallpaperInfo fi = this.wpm.GetRandomWallpaper();

                if (fi == null) {
                    this.settings.currentWallpapers = new string[0];
                    return;
                }

                this.settings.currentWallpapers[i] = fi.FullName;

            }
        }

        /// <summary>
        /// Does nothing when there are no paths or the watcher has no wallpapers, or when
        /// validation cannot find usable files; otherwise it renders all screens into one image and
        /// applies it with the Span style.
        /// </summary>
        public void SetWallpapers() {

            if (this.settings.currentWallpapers.Length == 0 
                || wpm.Count() == 0) {
                    return;
            }

            if (!this.ValidateCurrentWallpapers()) {
                return;
            }

            Rectangle[] monitorWorkingAreas = new Rectangle[Screen.AllScreens.Length];

            Screen[] screens = Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
            {
                // scaleToWorkspace chooses each screen's WorkingArea over its full Bounds, and
                // rectangle i is paired with currentWallpapers[i].
                monitorWorkingAreas[i] = (this.settings.scaleToWorkspace) ? screens[i].WorkingArea : screens[i].Bounds;
            }

            //draw the bitmap
            System.Drawing.Image bitmap = DesktopWallpaper.CreateMultiDesktopWallpaper(monitorWorkingAreas, this.settings.currentWallpapers, this.settings.constrainProportions, this.settings.stretchTolerance);

            try {
                //save to file for 'SPAN' method
                bitmap.Save(this.tempWallpaperFile.FullName,ImageFormat.Bmp);

                //set the desktop wallpaper method to SPAN
                DesktopWallpaper.SetWallpaper(this.tempWallpaperFile.FullName, DesktopWallpaper.Style.Span);
            } finally {
                //dispose and clean, even when saving fails
                bitmap.Dispose();
                GC.Collect();
            }
        }

        /// <summary>
        /// Replaces the picture on one zero-based screen index and redraws all screens. An index
        /// outside both the screen count and the array length is ignored, so stale menu items or
        /// hotkeys for removed monitors do nothing.
        /// </summary>
        private void cycleSingleScreen(int screen, bool deleteWallpaper) {

            if (screen > -1 && screen < Screen.AllScreens.Length && screen < this.settings.currentWallpapers.Length) {

                if (deleteWallpaper) {
                    try {
                        // The file is first set to Normal attributes so a read-only file can be
                        // deleted; a failure is shown, and the screen still gets a new picture.
                        System.IO.File.SetAttributes(this.settings.currentWallpapers[screen], FileAttributes.Normal);
                        System.IO.File.Delete(this.settings.currentWallpapers[screen]);
                    } catch (Exception ex) {
                        MessageBox.Show(ex.Message, "Unable to delete wallpaper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                settings.currentWallpapers[screen] = this.wpm.GetRandomWallpaper()?.FullName;
                this.SetWallpapers();
            }
        }

        /// <summary>
        /// The dialog shows the index plus one, so screen 0 is presented as "screen 1".
        /// </summary>
        private void confirmDeleteWallpaper(int screen) {

            DialogResult dr = MessageBox.Show("Delete current wallpaper on screen " + (screen + 1) + "?", "Delete wallpaper", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (dr == System.Windows.Forms.DialogResult.Yes) {

                this.cycleSingleScreen(screen, true);
            }
        }

        /// <summary>
        /// Only tells the watcher to stop using the folder and clears the count cache; the tree
        /// itself is not edited here.
        /// </summary>
        private void confirmDeleteFolder(string folderName) {

            DialogResult dr = MessageBox.Show("Stop using folder?", "Remove Folder", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

            if (dr == System.Windows.Forms.DialogResult.OK) {
                this.wpm.RemoveFolder(new System.IO.DirectoryInfo(folderName));
                this.RemoveCount(folderName.ToLower());
            }
        }

        /// <summary>
        /// Rebuilds the four per-screen submenus from scratch. Each item's Name is its zero-based
        /// screen index as a string, which the click handlers parse back with int.Parse.
        /// </summary>
        private void menuScreens_Populate() {

            this.trayContextMenuCycleScreen.DropDownItems.Clear();
            this.menuCycleScreen.DropDownItems.Clear();
            this.menuDeleteFromTray.DropDownItems.Clear();
            this.deleteWallpaperToolStripMenuItem.DropDownItems.Clear();

            for (int i = 0; i < Screen.AllScreens.Length; i++) {
                this.trayContextMenuCycleScreen.DropDownItems.Add(new ToolStripMenuItem("Screen " + (i + 1), null, new System.EventHandler(this.menuCycleScreen_Click), "" + i));
                this.menuCycleScreen.DropDownItems.Add(new ToolStripMenuItem("Screen " + (i + 1), null, new System.EventHandler(this.menuCycleScreen_Click), "" + i));
                this.menuDeleteFromTray.DropDownItems.Add(new ToolStripMenuItem("Delete from screen " + (i + 1), null, new System.EventHandler(this.menuDeleteWallpaper_Click), "" + i));
                this.deleteWallpaperToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("Delete from screen " + (i + 1), null, new System.EventHandler(this.menuDeleteWallpaper_Click), "" + i));
            }
        }

        /// <summary>
        /// Refreshed each time the menu opens, so the start/stop label and icon follow the timer
        /// state, and every wallpaper action is disabled while the watcher reports no wallpapers.
        /// </summary>
        private void menuCycling_Opening(object sender, EventArgs e) {
            
            int allFilesCount = wpm.Count();

            this.menuCycleStartStop.Text = (this.cycleTimer.Enabled) ? "Stop Cycling" : "Start Cycling";
            this.menuCycleStartStop.Image = (this.cycleTimer.Enabled) ? Properties.Resources.stop : Properties.Resources.start;
            
            this.menuCycleStartStop.Enabled = allFilesCount > 0;
            this.menuCycleAllScreens.Enabled = allFilesCount > 0;
            this.menuCycleScreen.Enabled = allFilesCount > 0;
            this.deleteWallpaperToolStripMenuItem.Enabled = allFilesCount > 0;

            foreach (ToolStripMenuItem tsmi in this.menuCycleScreen.DropDownItems) {
                    tsmi.Enabled = allFilesCount > 0;
            }

            foreach (ToolStripMenuItem tsmi in this.deleteWallpaperToolStripMenuItem.DropDownItems) {
                tsmi.Enabled = allFilesCount > 0;
            }
        }

        /// <summary>
        /// The tray counterpart of menuCycling_Opening, applying the same timer-state label and
        /// wallpaper-count rules to the tray items.
        /// </summary>
        private void trayMenu_Opening(object sender, CancelEventArgs e) {

            int allFilesCount = wpm.Count();

            this.startCyclingToolStripMenuItem.Text = (this.cycleTimer.Enabled) ? "Stop Cycling" : "Start Cycling";
            this.startCyclingToolStripMenuItem.Image = (this.cycleTimer.Enabled) ? Properties.Resources.stop : Properties.Resources.start;

            this.startCyclingToolStripMenuItem.Enabled = allFilesCount > 0;
            this.trayContextMenuCycleScreen.Enabled = allFilesCount > 0;
            this.trayContextMenuCycleAllScreens.Enabled = allFilesCount > 0;
            this.menuDeleteFromTray.Enabled = allFilesCount > 0;

            foreach (ToolStripMenuItem tsmi in this.trayContextMenuCycleScreen.DropDownItems) {
                tsmi.Enabled = allFilesCount > 0;
            }

            foreach (ToolStripMenuItem tsmi in this.menuDeleteFromTray.DropDownItems) {
                tsmi.Enabled = allFilesCount > 0;
            }

        }

        /// <summary>
        /// The dialog is built from the current values and copied back only on OK. The local named
        /// settings hides the field, so this.settings is the stored copy.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e) {
            
            //show settings form
            SettingsDialog settings = new SettingsDialog(this.settings.minimizeOnStartup, this.settings.cycleAtStartup, this.settings.scaleToWorkspace, this.settings.constrainProportions, this.settings.setWallpaperOnDisplayChange, this.settings.numpadHotkeys, this.settings.numberHotkeys,this.settings.cycleInterval,this.settings.cycleMultiplier);
            DialogResult r = settings.ShowDialog();
            
            if (r == DialogResult.OK) {

                //save settings
                this.settings.minimizeOnStartup = settings.minimize;
                this.settings.cycleAtStartup = settings.cycleAtStart;
                this.settings.cycleMultiplier = settings.multiplier;
                this.settings.cycleInterval = settings.interval;
                this.settings.scaleToWorkspace = settings.useWorkspace;
                this.settings.constrainProportions = settings.constrainProportions;
                this.settings.setWallpaperOnDisplayChange = settings.setWallpapersOnDisplayChange;

                // Hotkeys are re-registered only when a hotkey option changed; all are
                // unregistered first so the new set replaces the old rather than adding to it.
                if ((this.settings.numberHotkeys != settings.numberHotkeys
                    || this.settings.numpadHotkeys != settings.numpadHotkeys)) {

                        this.settings.numberHotkeys = settings.numberHotkeys;
                        this.settings.numpadHotkeys = settings.numpadHotkeys;
                        GlobalHotkey.UnregisterAllGlobalHotkeys(this);
                        this.registerHotkeys();
                }
            }

            // Applied after either dialog result, so the timer always follows
            // Settings.TimerInterval.
            this.cycleTimer.Interval = this.settings.TimerInterval;

            settings.Dispose();
        }

        private void aboutWallpaperRandomizerToolStripMenuItem_Click(object sender, EventArgs e) {
            AboutBox1 ab = new AboutBox1();

            ab.ShowDialog();
            ab.Dispose();
        }

        #region menu item events

        /// <summary>
        /// Shared by the main menu and tray "Cycle All Screens" items, and the same sequence runs
        /// on each timer tick and on the 0 hotkeys.
        /// </summary>
        private void menuCycleNow_Click(object sender, EventArgs e) {
            this.GetRandomWallpapers();
            this.SetWallpapers();
        }

        /// <summary>
        /// Acts as a toggle: it turns cycling on only when it is off and wallpapers exist, and in
        /// every other case it turns cycling off.
        /// </summary>
        private void menuCycleStart_Click(object sender, EventArgs e) {
            if (!this.cycleTimer.Enabled && this.wpm.Count() > 0) {
                this.cycleTimer.Enabled = true;
            } else {
                this.cycleTimer.Enabled = false;
            }
        }

        /// <summary>
        /// The screen index comes from the Name given to the item in menuScreens_Populate.
        /// </summary>
        private void menuCycleScreen_Click(object sender, EventArgs e) {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;

            int screen = int.Parse(tsmi.Name);

            this.cycleSingleScreen(screen, false);
        }
        
        private void menuDeleteWallpaper_Click(object sender, EventArgs e) {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;

            int screen = int.Parse(tsmi.Name);

            this.confirmDeleteWallpaper(screen);
        }

        private void menuQuit_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// The filter dialog opens only when the watcher accepts the folder, so a cancelled browse
        /// or a rejected folder shows nothing further.
        /// </summary>
        private void menuAddFolder_Click(object sender, EventArgs e) {

            //add folder
            DialogResult r = this.folderBrowserDialog1.ShowDialog();

            if (r != DialogResult.OK) {
                return;
            }

            if (this.wpm.AddFolder(folderBrowserDialog1.SelectedPath)) {
                FolderAddDialog wpFileFilter = new FolderAddDialog(this.wpm, folderBrowserDialog1.SelectedPath);
                wpFileFilter.ShowDialog();

                wpFileFilter.Dispose();
            }
        }

        /// <summary>
        /// Only top-level nodes, the watched root folders, can be removed; nested nodes only mirror
        /// subfolders.
        /// </summary>
        private void menuRemoveFolder_Click(object sender, EventArgs e) {
            
            try {

                TreeNode tn = this.treeView1.SelectedNode;
                if (tn != null && tn.Level == 0) {
                    this.confirmDeleteFolder(tn.Name);
                }
            } catch { }
        }

        #endregion

        #region Custom Events

        /// <summary>
        /// The 0 keys act on all screens, and keys 1 to 9 map to screens 1 to 9, so screens past
        /// the ninth get no hotkey. Each digit is registered twice, with 8 and 9, and WndProc tells
        /// the two apart.
        /// </summary>
        private void registerHotkeys() {

            if (this.settings.numpadHotkeys) {
                GlobalHotkey.RegisterGlobalHotKey(this, Keys.NumPad0, 8);
            }

            if (this.settings.numberHotkeys) {
                GlobalHotkey.RegisterGlobalHotKey(this, Keys.D0, 8);
            }

            for (int i = 0; i < Screen.AllScreens.Length && i < 9; i++) {
                if (this.settings.numpadHotkeys) {
                    GlobalHotkey.RegisterGlobalHotKey(this, Keys.NumPad1 + i, 8);
                    GlobalHotkey.RegisterGlobalHotKey(this, Keys.NumPad1 + i, 9);
                }

                if (this.settings.numberHotkeys) {
                    GlobalHotkey.RegisterGlobalHotKey(this, Keys.D1 + i, 8);
                    GlobalHotkey.RegisterGlobalHotKey(this, Keys.D1 + i, 9);
                }
            }
        }

        /// <summary>
        /// The base handler runs first; message 786 then carries the pressed key in the high word
        /// of LParam and the registration's 8 or 9 value in the low word.
        /// </summary>
        protected override void WndProc(ref Message m) {

            base.WndProc(ref m);

            if (m.Msg == 786) {
                int keyCode = GlobalHotkey.HiWord(m.LParam.ToInt32());

                // Keys.D0 and Keys.NumPad0, registered in registerHotkeys, both cycle every
                // screen.
                if (keyCode == (int)Keys.D0 || keyCode == (int)Keys.NumPad0) {
                    this.GetRandomWallpapers();
                    this.SetWallpapers();
                } else {

                    // The keys Keys.NumPad1+i and Keys.D1+i less the first of their range give a
                    // zero-based screen index. Example: Keys.NumPad3 becomes 2, which is screen 3.
                    if (keyCode <= (int)Keys.NumPad9 && keyCode >= (int)Keys.NumPad1)
                        keyCode -= (int)Keys.NumPad1;

                    if (keyCode <= (int)Keys.D9 && keyCode >= (int)Keys.D1)
                        keyCode -= (int)Keys.D1;

                    // A low word with bit 1 set (from the registration made with 9, not 8) asks to
                    // delete the current wallpaper on that screen after confirmation; otherwise
                    // the screen is only cycled.
                    if ((GlobalHotkey.LoWord(m.LParam.ToInt32()) & 1) == 1) {
                        confirmDeleteWallpaper(keyCode);
                    } else {
                        this.cycleSingleScreen(keyCode, false);
                    }
                }
            }
        }

        /// <summary>
        /// Full rebuild: the tree and the count cache are both cleared and refilled from the
        /// watcher's folders, with one recursive count per folder. It is used at startup and on F5.
        /// </summary>
        private void populateTree() {

            this.treeView1.Nodes.Clear();

            folderWPCount.Clear();

            this.treeView1.BeginUpdate();

            foreach (var fi in wpm.GetFolders()) {

                // Hashtable.Add throws on a duplicate key, so this depends on GetFolders returning
                // each path once after the cache has been cleared.
                this.folderWPCount.Add(fi.FullName.ToLower(), this.wpm.Count(fi.FullName, true));

                this.AddFolderToTree(fi.FullName, fi.IsIgnored);
            }

            this.treeView1.Sort();
            this.treeView1.EndUpdate();
        }

        /// <summary>
        /// Adds a folder node, or updates its text and check state if a node with the same
        /// lower-cased key already exists, so it can be called repeatedly for the same path.
        /// </summary>
        private void AddFolderToTree(string dir, bool ignore) {
            
            //folder may already exist if:
            //  // it had two or more nested folders
            //  // it's new because of file change or folder rename
            int count = 0;
            string key = dir.ToLower();

            //get current count
            count = this.GetCount(key);

            TreeNode tn = null;
            TreeNode parent = null;

            //find node to avoid duplicate
            TreeNode[] found;
            // Only a single match counts as existing; the Find searches all levels.
            if ((found = treeView1.Nodes.Find(key, true)).Length == 1) {
                tn = found[0];
            } else { //add node

                tn = new TreeNode();
                tn.ImageKey = "folder";
                tn.Name = key;

                // Each root's subtree is searched first, deepest match first, so a folder lands
                // under its closest shown ancestor; the root itself is used only when no
                // descendant matches. Example: key "c:\pics\cats\old" goes under "c:\pics\cats" if
                // shown, else under "c:\pics".
                foreach (TreeNode t in treeView1.Nodes) {

                    parent = this.findParent(key, t);
                    if (parent != null) {
                        break;
                    }

                    if (key.StartsWith(t.Name.ToLower() + Path.DirectorySeparatorChar)) {
                        parent = t;
                        break;
                    }

                }

                // A nested folder with no wallpapers is never attached, while a folder with no
                // shown ancestor always becomes a root, even at count 0.
                if (parent != null) {
                    
                    if(count != 0) {
                        parent.Nodes.Add(tn);
                        parent.ExpandAll();
                    }
                } else {
                    this.treeView1.Nodes.Add(tn);
                }

            }
            // The display text is the last path segment plus the cached count, e.g. "cats (12)"; a
            // checked node means the folder is in use, the opposite of ignore.
            tn.Text = Path.GetFileName(dir) + " (" + count + ")";
            tn.Checked = !ignore;
        }

        /// <summary>
        /// Removes every node carrying this key, at any depth, together with its cached count.
        /// </summary>
        private void RemoveFolderFromTree(string dir) {

            string key = dir.ToLower();

            //don't try to be a tough guy, delete all nested folders that are the same as this one
            TreeNode[] found = this.treeView1.Nodes.Find(key, true);
            foreach (TreeNode tn in found) {
                tn.Remove();
            }

            //remove from wp counts
            if (this.folderWPCount.Contains(key)) {
                this.folderWPCount.Remove(key);
            }
        }

        /// <summary>
        /// Reads the cached count for a folder, computing it recursively from the watcher and
        /// caching it on first use.
        /// </summary>
        private int GetCount(string dir) { 
            
            dir = dir.ToLower();

            if (this.folderWPCount.Contains(dir)) {

                return (int)this.folderWPCount[dir];

            } else {

                int count = this.wpm.Count(dir,true);
                this.folderWPCount.Add(dir, count);
                return count;
            }
        }

        /// <summary>
        /// Adjusts only counts already in the cache; an uncached folder is left alone so its next
        /// GetCount computes a fresh value.
        /// </summary>
        private void IncrementCount(string dir, int amount) {
            dir = dir.ToLower();

            if (this.folderWPCount.Contains(dir)) {
                this.folderWPCount[dir] = (int)this.folderWPCount[dir] + amount;
            }
        }

        /// <summary>
        /// Clears the whole cache whatever the argument, so every count is recomputed lazily by
        /// GetCount.
        /// </summary>
        private void RemoveCount(string dir) {

            this.folderWPCount.Clear();
        }

        /// <summary>
        /// Recursively sets the check state of every descendant of the node, but not of the node
        /// itself.
        /// </summary>
        private void treeCheckAll(TreeNode treeNode, bool isChecked) {
            foreach (TreeNode tn in treeNode.Nodes) {
                tn.Checked = isChecked;

                this.treeCheckAll(tn, isChecked);
            }
        }

        /// <summary>
        /// Depth-first search that tries each child's subtree before the child itself, so the
        /// deepest node whose key, followed by a separator, begins search wins; the search string
        /// and names are compared as given, both lower-case here.
        /// </summary>
        private TreeNode findParent(string search, TreeNode tn) {

            foreach (TreeNode t in tn.Nodes) {

                TreeNode found = this.findParent(search, t);
                if (found != null) {
                    return found;
                }

                if (search.StartsWith(t.Name + Path.DirectorySeparatorChar)) {
                    return t;
                }
            }

            return null;
        }

        /// <summary>
        /// The Delete key removes a watched root after confirmation, using the same Level 0 rule as
        /// the context menu.
        /// </summary>
        private void folderListView_KeyPress(object sender, KeyEventArgs e) {

            if (e.KeyCode == Keys.Delete) {
                try {
                    TreeNode tn = this.treeView1.SelectedNode;
                    if (tn != null && tn.Level == 0) {
                       confirmDeleteFolder(tn.Name);
                    }
                } catch { }
            }

        }

        /// <summary>
        /// Remove Folder is enabled only while a top-level node is selected.
        /// </summary>
        private void folderListViewContextMenu_Opening(object sender, CancelEventArgs e) {
            try {
                TreeNode tn = this.treeView1.SelectedNode;
                removeFolderToolStripMenuItem.Enabled = tn != null && tn.Level == 0;
            } catch {
                removeFolderToolStripMenuItem.Enabled = false;
            }
        }

        #endregion

        /// <summary>
        /// Only mouse clicks reach the watcher, so checks set from code in AddFolderToTree don't
        /// feed back into IgnoreFolder. The value passed is the node's checked state from before
        /// the click.
        /// </summary>
        private void treeView1_BeforeCheck(object sender, TreeViewCancelEventArgs e) {
            if (e.Action != TreeViewAction.ByMouse) {
                return;
            }
 
                wpm.IgnoreFolder(new DirectoryInfo(e.Node.Name),e.Node.Checked);
            
        }

        /// <summary>
        /// Collapsing is always cancelled, so every folder stays expanded.
        /// </summary>
        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e) {
            e.Cancel = true;
        }

        /// <summary>
        /// The watcher is disposed before the settings, including the current wallpaper paths, are
        /// written to XML.
        /// </summary>
        private void MainWindow_Closing(object sender, FormClosingEventArgs e) {

            this.wpm.Dispose();

            Velravan.Utilities.XmlSettings.saveXml(this.settings, typeof(Settings), this.settingsFile.FullName);
        }

        /// <summary>
        /// Minimizing hides the window and shows the tray icon instead; MainWindow_Restore reverses
        /// this.
        /// </summary>
        private void MainWindow_Resized(object sender, EventArgs e) {

            if (WindowState == FormWindowState.Minimized && !this.trayIcon.Visible) {
                this.Visible = false;
                this.trayIcon.Visible = true;
            }
        }

        /// <summary>
        /// Shared by the tray icon double-click and the tray Restore item.
        /// </summary>
        private void MainWindow_Restore(object sender, EventArgs e) {
            this.Visible = true;
            WindowState = FormWindowState.Normal;

            Activate();
            this.trayIcon.Visible = false;
        }

        /// <summary>
        /// F5 rebuilds the tree and all counts; the form's KeyPreview lets it see the key whichever
        /// control has focus.
        /// </summary>
        private void MainWindow_KeyUp(object sender, KeyEventArgs e) {

            if (e.KeyCode == Keys.F5) {
                this.populateTree();
            }
        }

        /// <summary>
        /// Raised by a System.Timers.Timer with AutoReset, so it repeats at every interval until
        /// cycling is stopped.
        /// </summary>
        void cycleTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            this.GetRandomWallpapers();
            this.SetWallpapers();
        }

        /// <summary>
        /// Dropped paths are sorted and handled in path order; plain files are skipped, and the
        /// filter dialog opens only for folders the watcher accepts.
        /// </summary>
        private void treeView1_DragDrop(object sender, DragEventArgs e) {

            String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
            Array.Sort(files);

            foreach (string file in files) {
                if (Directory.Exists(file) && this.wpm.AddFolder(file)) {
                   FolderAddDialog wpFileFilter = new FolderAddDialog(this.wpm, file);
                    wpFileFilter.ShowDialog();

                    wpFileFilter.Dispose();
                }
            }
        }

        /// <summary>
        /// Only file-system drops get an effect; any other data keeps the default effect and cannot
        /// be dropped.
        /// </summary>
        private void treeView1_DragEnter(object sender, DragEventArgs e) {

            if (e.Data.GetDataPresent(DataFormats.FileDrop, false)) {
                e.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Opens a non-modal image browser on the folder whose lower-cased path is the node's Name.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {

            if (e.Node != null) {

                ImageBrowser bw = new ImageBrowser(new DirectoryInfo(e.Node.Name),this,this.wpm);
                bw.Show();

            }
        }
    }
}
