/*
 * One test a job of shared/JOBS.md, each through the main window as the program joins it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Velravan.Wallpapers.Tests
{
    /// <summary>
    /// Each test makes its own Desk, whose disposal closes the main window and deletes the
    /// temporary root. It puts pictures on disk, catalogues them before or after Start, then drives
    /// the window through its private handlers and checks the tree, the catalogue, the settings and
    /// the composed bitmap.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Drops the alpha byte so colours compare by red, green and blue only; Color.Red gives
        /// ToArgb 0xFFFF0000, masked to 0xFF0000.
        /// </summary>
        static int Rgb(Color c) { return c.ToArgb() & 0xFFFFFF; }

        /// <summary>The colour a test picture is named after.</summary>
        static int ColourOf(string picture) { return Rgb(Color.FromName(Path.GetFileNameWithoutExtension(picture))); }

        /// <summary>Renames a file in place, as other programs do; Mono's File.Move links and unlinks.</summary>
        [System.Runtime.InteropServices.DllImport("libc")]
        static extern int rename(string oldPath, string newPath);

        /// <summary>Drops a folder on the tree and answers the filter dialog with OK.</summary>
        static void Drop(Desk desk, string folder)
        {
            // Armed before the drop, so its timer is already polling the open forms from the UI
            // thread when the filter dialog appears, even if the drop call below returns only once
            // the dialog closes.
            Desk.Answer<FolderAddDialog>(dialog => Desk.Click(dialog, "OK"));
            // A file-drop payload holding the one folder path, the shape a drag from a file
            // manager carries.
            DataObject drop = new DataObject(DataFormats.FileDrop, new[] { folder });
            // The private handler is invoked directly with the tree as sender; no mouse drag is
            // simulated, and key state and position are zero.
            desk.Call("treeView1_DragDrop", desk.Tree, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
        }

        /// <summary>The colour of the composed desktop bitmap at a point.</summary>
        static int Desktop(Desk desk, int x, int y)
        {
            // Reads the composed wallpaper from the user data folder; the Bitmap is disposed at
            // once because it holds its source file open while alive.
            using (Bitmap bitmap = new Bitmap(desk.Data("temporaryWallpaper.bmp")))
                return Rgb(bitmap.GetPixel(x, y));
        }

        [Fact]
        public void Start_LoadsDefaultsBuildsTheWindowAndAppliesAWallpaperSet()
        {
            using (Desk desk = new Desk())
            {
                // Paths come back in the order given, blue then red, which is also their sorted
                // order, so the check on the current set below can sort it and compare directly.
                string[] pictures = desk.Pictures("blue", "red");
                desk.Catalogue("pics");
                // Start returns once the watcher's startup scan has run and the UI thread has been
                // pumped for 50 ms.
                desk.Start();

                Assert.Equal("Wallpaper Randomizer", desk.Window.Text);
                // With no settings file written in this Desk's root, the timer's interval is the
                // one a new Settings has by default.
                Assert.Equal(new Settings().TimerInterval, desk.Get<System.Timers.Timer>("cycleTimer").Interval);
                Assert.False(desk.Get<System.Timers.Timer>("cycleTimer").Enabled);
                // Tree nodes read as folder name and picture count: one root, two pictures.
                Assert.Equal("pics (2)", desk.Tree.Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal(new[] { "Screen 1", "Screen 2" }, desk.Item("menuCycleScreen").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(2, desk.Item("trayContextMenuCycleScreen").DropDownItems.Count);

                // Two screens, so two different pictures, drawn where the screens lie: under
                // Xvfb's Xinerama the second (640x480) covers the first's top-left corner.
                Assert.Equal(pictures, desk.Settings.currentWallpapers.OrderBy(p => p));
                // Point (700, 550) lies beyond the second screen's 640x480 area, so only the first
                // screen's picture shows there; (10, 10) lies inside it.
                Assert.Equal(ColourOf(desk.Settings.currentWallpapers[0]), Desktop(desk, 700, 550));
                Assert.Equal(ColourOf(desk.Settings.currentWallpapers[1]), Desktop(desk, 10, 10));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop"))
                    Assert.Equal("22", key.GetValue("WallpaperStyle"));
            }
        }

        [Fact]
        public void AddFolder_DroppedOnTheTree_FilterDialogIgnoresUncheckedSubfolders()
        {
            using (Desk desk = new Desk())
            {
                // Started with nothing catalogued; both pictures below appear on disk only
                // afterwards.
                desk.Start();
                desk.Picture("pics/a.png", Color.Red);
                string skipped = desk.Picture("pics/skip/b.png", Color.Blue);
                string pics = Path.Combine(desk.Root, "pics");

                // The callback runs on the UI thread while the dialog is open, so it can read the
                // dialog's list and wait on the watcher before pressing OK.
                Desk.Answer<FolderAddDialog>(dialog => {
                    CheckedListBox list = desk.Get<CheckedListBox>("folderList", dialog);
                    // The list offers the dropped folder first and then its subfolder, so index 1
                    // below is the skip folder.
                    Assert.Equal(new[] { pics, Path.GetDirectoryName(skipped) }, list.Items.Cast<string>());
                    // The watcher is already cataloguing while the dialog is open; this wait makes
                    // sure skip's picture has a row before OK is pressed.
                    Desk.Until(() => desk.Wpm.Count(Path.GetDirectoryName(skipped), true) == 1);
                    list.SetItemChecked(1, false);
                    Desk.Click(dialog, "OK");
                });
                DataObject drop = new DataObject(DataFormats.FileDrop, new[] { pics });
                // Same as Drop, written out because this dialog gets a custom answer rather than a
                // plain OK.
                desk.Call("treeView1_DragDrop", desk.Tree, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));

                Desk.Until(() => desk.Tree.Nodes.Count == 1);
                // Two pictures under pics, one of them ignored, give a count of 1.
                Assert.Equal("pics (1)", desk.Tree.Nodes[0].Text);
                Assert.True(desk.Wpm.GetWallpapers(skipped, true).Single().IsIgnored);
                Assert.False(desk.Wpm.GetWallpapers(pics, true).Single().IsIgnored);

                // A folder whose name only extends a watched one's is watched on its own.
                string pics2 = Path.GetDirectoryName(desk.Picture("pics2/c.png", Color.Green));
                // pics2 begins with the text pics but is a sibling, so it gets a second root node
                // and its own watching.
                Drop(desk, pics2);
                Desk.Until(() => desk.Tree.Nodes.Count == 2);
                desk.Picture("pics2/d.png", Color.Yellow);
                // A picture added after the drop is counted under pics2, raising it from 1 to 2.
                Desk.Until(() => desk.Wpm.Count(pics2, true) == 2);

                // The parent of a watched folder takes over its watching, so a picture deleted there
                // is counted once.
                string e = desk.Picture("top/inner/e.png", Color.White);
                desk.Picture("top/inner/f.png", Color.Black);
                string inner = Path.GetDirectoryName(e);
                // inner is added first, then its parent top; the tree grows to three and then four
                // top-level nodes.
                Drop(desk, inner);
                Desk.Until(() => desk.Tree.Nodes.Count == 3);
                Drop(desk, Path.GetDirectoryName(inner));
                Desk.Until(() => desk.Tree.Nodes.Count == 4);
                // Once top is watched, the catalogue no longer marks inner as a root folder.
                Assert.False(desk.Wpm.GetFolders(inner, false).Single().IsRoot);
                File.Delete(e);
                // Nodes.Find matches node names, which hold full folder paths, and Single proves
                // inner appears once in the tree.
                TreeNode node = desk.Tree.Nodes.Find(inner, true).Single();
                Desk.Until(() => node.Text == "inner (1)");
                // A half-second pause and a second look: a deletion counted twice would take the
                // node down to zero after the first match.
                Desk.Pump(500);
                Assert.Equal("inner (1)", node.Text);
            }
        }

        [Fact]
        public void FolderTree_FollowsPicturesAndFoldersAddedAndDeletedOnDisk()
        {
            using (Desk desk = new Desk())
            {
                desk.Picture("pics/a.png", Color.Red);
                string zoo = Path.GetDirectoryName(desk.Picture("zoo/z.png", Color.Gray));
                desk.Catalogue("pics", "zoo");
                desk.Start();
                // The first root node; the assertion on its text below confirms it is pics.
                TreeNode pics = desk.Tree.Nodes[0];

                string b = desk.Picture("pics/b.png", Color.Blue);
                Desk.Until(() => pics.Text == "pics (2)");
                ToolStripStatusLabel status = desk.Get<ToolStripStatusLabel>("toolStripStatusLabel1");
                // The label must sit on the window's status strip, not merely hold the text.
                Assert.Same(desk.Get<StatusStrip>("statusStrip1"), status.Owner);
                Assert.Equal("Wallpaper added: " + b, status.Text);

                // An empty folder first, seen by the tree (its count cached at 0), then its picture.
                string more = Path.Combine(desk.Root, "pics", "more");
                Directory.CreateDirectory(more);
                // folderWPCount caches folder counts keyed by path; waiting until it holds the
                // empty folder makes the picture below change a cached zero rather than a first
                // count.
                Desk.Until(() => desk.Get<System.Collections.Hashtable>("folderWPCount").Contains(more));
                desk.Picture("pics/more/c.png", Color.Green);
                // The subfolder becomes a child node of pics with its own count.
                Desk.Until(() => pics.Nodes.Count == 1 && pics.Nodes[0].Text == "more (1)");

                File.Delete(b);
                Desk.Until(() => pics.Text == "pics (1)");
                Assert.Equal("Wallpaper removed: " + b, status.Text);

                // Saved under a temporary name, then renamed, as downloads are.
                string d = desk.Picture("pics/d.tmp", Color.Blue);
                // rename from libc changes the name in place, so the watcher sees a .tmp file turn
                // into a .png.
                rename(d, Path.ChangeExtension(d, "png"));
                Desk.Until(() => pics.Text == "pics (2)");

                // A subfolder moved out of the watched folder, and a second watched folder deleted.
                Directory.Move(more, Path.Combine(desk.Root, "more"));
                // Moving more out of pics removes its child node and, next line, all its catalogue
                // rows.
                Desk.Until(() => pics.Nodes.Count == 0);
                Assert.Empty(desk.Wpm.GetWallpapers(more, true));
                // Deleting the whole second root removes its node and its folder rows.
                Directory.Delete(zoo, true);
                Desk.Until(() => desk.Tree.Nodes.Count == 1);
                Assert.Empty(desk.Wpm.GetFolders(zoo, false));

                // A folder that comes and goes while the worker waits for this thread (not pumped
                // here) to show a picture: its failed scan ends only that run of the worker.
                desk.Picture("pics/e.png", Color.Pink);
                // Sleep, not Pump, keeps the UI thread from handling anything during these pauses.
                System.Threading.Thread.Sleep(300);
                Directory.CreateDirectory(Path.Combine(desk.Root, "pics", "gone"));
                System.Threading.Thread.Sleep(300);
                // gone is deleted before the worker can scan it, so that scan fails.
                Directory.Delete(Path.Combine(desk.Root, "pics", "gone"));
                // a, d and e make three; b was deleted and c moved out with more.
                Desk.Until(() => pics.Text == "pics (3)");
                desk.Picture("pics/f.png", Color.Purple);
                // A later picture is still counted, so the failed scan did not stop the worker for
                // good.
                Desk.Until(() => pics.Text == "pics (4)");
            }
        }

        [Fact]
        public void RemoveFolder_DeleteKeyOnAWatchedFolder_AfterConfirmation()
        {
            using (Desk desk = new Desk())
            {
                desk.Picture("pics/a.png", Color.Red);
                string b = desk.Picture("pics2/b.png", Color.Blue);
                desk.Catalogue("pics", "pics2");
                desk.Start();
                desk.Tree.SelectedNode = desk.Tree.Nodes[0];

                // Armed before the key so the confirmation box is answered OK when it opens.
                Desk.AnswerBox("OK");
                desk.Call("folderListView_KeyPress", desk.Tree, new KeyEventArgs(Keys.Delete));

                // The folder whose name only extends the removed one's stays.
                Desk.Until(() => desk.Tree.Nodes.Count == 1);
                // Only pics2's picture remains in the catalogue, though its path starts with the
                // removed folder's.
                Assert.Equal(new[] { b }, desk.Wpm.GetWallpapers("", true).Select(wp => wp.FullName));
                Assert.Equal(new[] { Path.GetDirectoryName(b) }, desk.Wpm.GetFolders().Select(f => f.FullName));
            }
        }

        [Fact]
        public void IgnoreFolder_ItsCheckBoxInTheTree()
        {
            using (Desk desk = new Desk())
            {
                string a = desk.Picture("pics/a.png", Color.Red);
                desk.Catalogue("pics");
                desk.Start();
                TreeNode pics = desk.Tree.Nodes[0];

                // BeforeCheck fires before a real TreeView flips the box, so the node still reads
                // checked here and the handler ignores its folder.
                desk.Call("treeView1_BeforeCheck", desk.Tree, new TreeViewCancelEventArgs(pics, false, TreeViewAction.ByMouse));
                Assert.True(desk.Wpm.GetWallpapers(a, true).Single().IsIgnored);
                // With the one picture ignored, there is nothing to pick and the result is null.
                Assert.Null(desk.Wpm.GetRandomWallpaper());

                // Set by hand because a direct call to the handler does not change the box;
                // unchecked now, the same call brings the folder back.
                pics.Checked = false;
                desk.Call("treeView1_BeforeCheck", desk.Tree, new TreeViewCancelEventArgs(pics, false, TreeViewAction.ByMouse));
                Assert.False(desk.Wpm.GetWallpapers(a, true).Single().IsIgnored);
            }
        }

        [Fact]
        public void CycleAllScreens_MenuItem_PicksTheLeastPlayedAndRedraws()
        {
            using (Desk desk = new Desk())
            {
                // Four pictures on two screens leave two pictures out of the first set.
                desk.Pictures("red", "blue", "green", "yellow");
                desk.Catalogue("pics");
                desk.Start();
                // Not copied: the cycle is expected to install a new array, so this reference
                // keeps the earlier set.
                string[] shown = desk.Settings.currentWallpapers;

                desk.Item("menuCycleAllScreens").PerformClick();

                string[] now = desk.Settings.currentWallpapers;
                Assert.Equal(2, now.Distinct().Count());
                // The least-played pictures are the two left out at start, so the new set shares
                // none with the old.
                Assert.Empty(now.Intersect(shown));
                Assert.Equal(ColourOf(now[0]), Desktop(desk, 700, 550));
                Assert.All(desk.Wpm.GetWallpapers("", true), wp => Assert.Equal(2, wp.Count));
            }
        }

        [Fact]
        public void CycleOneScreen_WinNumPad2_ChangesTheSecondScreenOnly()
        {
            using (Desk desk = new Desk())
            {
                desk.Pictures("red", "blue", "green", "yellow");
                desk.Catalogue("pics");
                desk.Start();
                // Copied, since this key changes one slot and the array may be updated in place.
                string[] shown = (string[])desk.Settings.currentWallpapers.Clone();

                // Desk puts the key in the high word and the modifier in the low word; 8 is the
                // Win flag, matching this test's name.
                desk.Hotkey(Keys.NumPad2, 8);

                Assert.Equal(shown[0], desk.Settings.currentWallpapers[0]);
                Assert.DoesNotContain(desk.Settings.currentWallpapers[1], shown);
                Assert.Equal(ColourOf(desk.Settings.currentWallpapers[1]), Desktop(desk, 10, 10));
            }
        }

        [Fact]
        public void DeleteWallpaper_MenuAfterConfirmation_DeletesTheFileAndReplacesIt()
        {
            using (Desk desk = new Desk())
            {
                desk.Pictures("red", "blue", "green");
                desk.Catalogue("pics");
                desk.Start();
                string first = desk.Settings.currentWallpapers[0];

                Desk.AnswerBox("Yes");
                // The first entry of the delete submenu, which acts on the first screen's picture
                // as the assertions below show.
                desk.Item("deleteWallpaperToolStripMenuItem").DropDownItems[0].PerformClick();
                Desk.Until(() => !File.Exists(first));

                Assert.NotEqual(first, desk.Settings.currentWallpapers[0]);
                Assert.True(File.Exists(desk.Settings.currentWallpapers[0]));
                // The catalogue row goes later, once the watcher sees the file gone, so it is
                // awaited.
                Desk.Until(() => desk.Wpm.GetWallpapers(first, true).Length == 0);
            }
        }

        [Fact]
        public void TimedCycling_StartsAtStartupAndFromTheMenu_AndStops()
        {
            using (Desk desk = new Desk())
            {
                desk.Picture("pics/red.png", Color.Red);
                desk.Picture("pics/blue.png", Color.Blue);
                desk.Picture("pics/green.png", Color.Green);
                desk.Catalogue("pics");
                // Written before Start so the new window reads it: cycling on at startup with an
                // interval of 1 and a multiplier of 1000, short enough for Until's ten-second
                // limit.
                Velravan.Utilities.XmlSettings.saveXml(new Settings { cycleAtStartup = true, cycleInterval = 1, cycleMultiplier = 1000 }, typeof(Settings), desk.Data("settings.xml"));
                desk.Start();
                System.Timers.Timer timer = desk.Get<System.Timers.Timer>("cycleTimer");
                ToolStripMenuItem startStop = desk.Item("menuCycleStartStop");
                Assert.True(timer.Enabled);

                string[] shown = desk.Settings.currentWallpapers;
                Desk.Until(() => desk.Settings.currentWallpapers != shown);

                startStop.PerformClick();
                // The item's text is refreshed when its menu opens, so the opening handler is
                // called directly.
                desk.Call("menuCycling_Opening", startStop, EventArgs.Empty);
                Assert.False(timer.Enabled);
                Assert.Equal("Start Cycling", startStop.Text);

                desk.Item("startCyclingToolStripMenuItem").PerformClick();
                // The same for the tray menu; the handler is given nulls for sender and arguments.
                desk.Call("trayMenu_Opening", null, null);
                Assert.True(timer.Enabled);
                Assert.Equal("Stop Cycling", desk.Item("startCyclingToolStripMenuItem").Text);
            }
        }

        [Fact]
        public void SettingsDialog_OkStoresTheOptionsTimerAndHotkeys()
        {
            using (Desk desk = new Desk())
            {
                desk.Start();
                Desk.Answer<SettingsDialog>(dialog => {
                    desk.Get<CheckBox>("numberBox", dialog).Checked = false;
                    desk.Get<CheckBox>("minimizeBox", dialog).Checked = true;
                    desk.Get<NumericUpDown>("intervalBox", dialog).Value = 5;
                    // Unit index 0 with a value of 5 yields the 5000 ms interval checked below, so
                    // that unit is seconds.
                    desk.Get<ComboBox>("unitBox", dialog).SelectedIndex = 0;
                    Desk.Click(dialog, "OK");
                });
                desk.Item("settingsToolStripMenuItem1").PerformClick();

                Assert.True(desk.Settings.minimizeOnStartup);
                Assert.False(desk.Settings.numberHotkeys);
                Assert.Equal(5000, desk.Get<System.Timers.Timer>("cycleTimer").Interval);
                // Win+NumPad0, and Win and Win+Alt with NumPad1 and NumPad2: the number keys are gone.
                var registered = (System.Collections.IDictionary)typeof(Velravan.Utilities.GlobalHotkey).GetField("registered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                // GlobalHotkey keeps its registrations per window: NumPad0, plus NumPad1 and
                // NumPad2 each under two modifier sets, make 1 + 4 = 5.
                Assert.Equal(5, ((System.Collections.ICollection)registered[desk.Window]).Count);
            }
        }

        [Fact]
        public void AboutBox_ShowsTheProgramsTitleAndVersion()
        {
            using (Desk desk = new Desk())
            {
                desk.Start();
                string shown = null;
                Desk.Answer<AboutBox1>(about => {
                    shown = string.Join("|", about.Controls.Cast<Control>().Select(c => c.Text));
                    Desk.Click(about, "OK");
                });
                desk.Item("aboutWallpaperRandomizerToolStripMenuItem").PerformClick();

                Assert.Contains("Wallpaper Randomizer|Version 1.0.0.0|Copyright", shown);
            }
        }

        [Fact]
        public void ImageBrowser_IgnoresAnUncheckedPictureAndSetsOneOnAScreen()
        {
            using (Desk desk = new Desk())
            {
                string red = desk.Picture("pics/red.png", Color.Red);
                string blue = desk.Picture("pics/blue.png", Color.Blue);
                desk.Catalogue("pics");
                desk.Start();

                desk.Call("treeView1_NodeMouseDoubleClick", desk.Tree, new TreeNodeMouseClickEventArgs(desk.Tree.Nodes[0], MouseButtons.Left, 2, 0, 0));
                // The double-click handler returns with the browser still open, so it is found
                // among the open forms.
                ImageBrowser browser = Application.OpenForms.OfType<ImageBrowser>().Single();
                ListView view = desk.Get<ListView>("imageView", browser);
                Assert.Equal(new[] { "blue.png", "red.png" }, view.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.All(view.Items.Cast<ListViewItem>(), i => Assert.True(i.Checked));

                // Unchecking takes effect in the catalogue at once, leaving red as the only
                // picture to pick.
                view.Items[0].Checked = false;
                Assert.True(desk.Wpm.GetWallpapers(blue, true).Single().IsIgnored);
                Assert.Equal(red, desk.Wpm.GetRandomWallpaper().FullName);

                view.Items[1].Selected = true;
                // The browser's screen menu; its first entry sets the selected picture on the
                // first screen.
                desk.Get<ContextMenuStrip>("screenMenu", browser).Items[0].PerformClick();
                Assert.Equal(red, desk.Settings.currentWallpapers[0]);
                Assert.Equal(Rgb(Color.Red), Desktop(desk, 700, 550));
                // Closed here, since Desk's disposal closes only the main window.
                browser.Close();
            }
        }

        [Fact]
        public void Refresh_F5_RebuildsTheTree()
        {
            using (Desk desk = new Desk())
            {
                desk.Picture("pics/a.png", Color.Red);
                desk.Catalogue("pics");
                desk.Start();
                // Emptied so that only the refresh can bring the node back.
                desk.Tree.Nodes.Clear();

                desk.Call("MainWindow_KeyUp", desk.Window, new KeyEventArgs(Keys.F5));

                Assert.Equal("pics (1)", desk.Tree.Nodes.Cast<TreeNode>().Single().Text);
            }
        }

        [Fact]
        public void Tray_MinimizedAtStartup_RestoreShowsTheWindow_QuitCloses()
        {
            using (Desk desk = new Desk())
            {
                // Xvfb has no window manager to minimize a window, so the start's own hiding
                // (minimizeOnStartup) sends it to the tray.
                Velravan.Utilities.XmlSettings.saveXml(new Settings { minimizeOnStartup = true }, typeof(Settings), desk.Data("settings.xml"));
                desk.Start();
                NotifyIcon tray = desk.Get<NotifyIcon>("trayIcon");
                Assert.False(desk.Window.Visible);
                Assert.True(tray.Visible);

                desk.Item("trayContextMenuRestore").PerformClick();
                Assert.True(desk.Window.Visible);
                Assert.Equal(FormWindowState.Normal, desk.Window.WindowState);
                Assert.False(tray.Visible);

                desk.Item("trayContextMenuExit").PerformClick();
                // Exit disposes the window rather than hiding it back to the tray.
                Assert.True(desk.Window.IsDisposed);
                Assert.True(File.Exists(desk.Data("settings.xml")));
            }
        }

        [Fact]
        public void DisplayChange_ResizesTheSetToTheScreensAndRedraws()
        {
            using (Desk desk = new Desk())
            {
                desk.Pictures("red", "blue", "green");
                desk.Catalogue("pics");
                desk.Start();
                string[] shown = desk.Settings.currentWallpapers;
                // The one picture of the three not shown at start.
                string unshown = desk.Wpm.GetWallpapers("", true).Select(wp => wp.FullName).Except(shown).Single();

                // One screen more than the set: the new slot gets the least-played picture.
                desk.Settings.currentWallpapers = new[] { shown[0] };
                desk.Call("DisplayChanged", null, EventArgs.Empty);
                // shown[0] is kept and the new slot takes unshown, the only picture not yet
                // played.
                Assert.Equal(new[] { shown[0], unshown }, desk.Settings.currentWallpapers);
                Assert.Equal(ColourOf(unshown), Desktop(desk, 10, 10));

                // One screen fewer: the first paths stay.
                desk.Settings.currentWallpapers = new[] { unshown, shown[0], shown[1] };
                // A set of three for two screens is trimmed to its first two paths.
                desk.Call("DisplayChanged", null, EventArgs.Empty);
                Assert.Equal(new[] { unshown, shown[0] }, desk.Settings.currentWallpapers);
                Assert.Equal(ColourOf(shown[0]), Desktop(desk, 10, 10));
            }
        }

        [Fact]
        public void Settings_WrittenAtCloseAndReadAtTheNextStart_MissingPicturesReplaced()
        {
            using (Desk desk = new Desk())
            {
                desk.Pictures("red", "blue", "green");
                desk.Catalogue("pics");
                desk.Start();
                desk.Settings.cycleInterval = 7;
                string[] shown = desk.Settings.currentWallpapers;
                desk.Window.Close();
                Assert.Contains("<cycleInterval>7</cycleInterval>", File.ReadAllText(desk.Data("settings.xml")));

                // The second screen's picture goes while no window is running.
                File.Delete(shown[1]);
                // A new MainWindow on the same data folder; Desk.Start replaces Window.
                desk.Start();

                Assert.Equal(7, desk.Settings.cycleInterval);
                Assert.Equal(shown[0], desk.Settings.currentWallpapers[0]);
                Assert.NotEqual(shown[1], desk.Settings.currentWallpapers[1]);
                Assert.True(File.Exists(desk.Settings.currentWallpapers[1]));
            }
        }

        [Fact]
        public void CatalogueUpkeep_AtStart_AddsNewPicturesAndDropsWhatIsGone()
        {
            using (Desk desk = new Desk())
            {
                // The disk changes below happen after Catalogue has disposed its watcher, so
                // nothing is watching them.
                string a = desk.Picture("pics/a.png", Color.Red);
                string b = desk.Picture("pics/b.png", Color.Blue);
                desk.Picture("old/c.png", Color.Green);
                desk.Catalogue("pics", "old");
                string d = desk.Picture("pics/d.png", Color.Yellow);
                File.Delete(b);
                Directory.Delete(Path.Combine(desk.Root, "old"), true);

                desk.Start();

                Desk.Until(() => desk.Wpm.GetWallpapers("", true).Length == 2);
                Assert.Equal(new[] { a, d }, desk.Wpm.GetWallpapers("", true).Select(wp => wp.FullName));
                // The deleted old folder's root row is gone too.
                Assert.Equal(new[] { Path.Combine(desk.Root, "pics") }, desk.Wpm.GetFolders().Select(f => f.FullName));
            }
        }
    }
}
