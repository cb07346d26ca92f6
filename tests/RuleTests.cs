/*
 * The rules the jobs rest on: the least-played pick, ignoring, removal, the tree's placement and
 * order, hotkey codes, the timer toggle, a bad settings file, folder renames and the composition
 * of the spanned bitmap.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Velravan.Utilities.Display;
using Xunit;

namespace Velravan.Wallpapers.Tests
{
    /// <summary>
    /// Each fact opens its own Desk in a using block, lays out pictures and folders under it,
    /// passes the folders to watch to Catalogue, and then either drives a WallpaperFolderWatcher it
    /// builds itself or calls Start and works through the window, its tree, its menu items and its
    /// saved settings. Facts that build their own watcher call Dispose on it before the desk
    /// closes, while started facts reach the watcher through desk.Wpm. A settings file must be
    /// written before Start to affect what the started window loads.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void RandomPick_TakesTheLeastPlayedFirst_NeverAnIgnoredOne()
        {
            using (Desk desk = new Desk())
            {
                string[] pictures = desk.Pictures("red", "blue", "green");
                desk.Catalogue("pics");
                WallpaperFolderWatcher wpm = new WallpaperFolderWatcher();

                // All start level, so three picks show each picture once.
                Assert.Equal(pictures.OrderBy(p => p), Enumerable.Range(0, 3).Select(i => wpm.GetRandomWallpaper().FullName).OrderBy(p => p));
                // Three picks raised every count to the same value, 2, so the next pick meets a
                // three-way tie.
                Assert.All(wpm.GetWallpapers("", true), wp => Assert.Equal(2, wp.Count));

                wpm.IgnoreWallpaper(pictures[0], true);
                // Six picks, three rounds over the two pictures still allowed, never return the
                // ignored one.
                Assert.DoesNotContain(pictures[0], Enumerable.Range(0, 6).Select(i => wpm.GetRandomWallpaper().FullName));

                wpm.IgnoreWallpaper(pictures[1], true);
                wpm.IgnoreWallpaper(pictures[2], true);
                // With all three ignored, the pick returns null rather than falling back to an
                // ignored picture.
                Assert.Null(wpm.GetRandomWallpaper());
                wpm.Dispose();
            }
        }

        [Fact]
        public void IgnoreFolder_FlagsItsOwnPicturesOnly_AtTheThreshold_IgnoreWallpaperSkipsMissingFiles()
        {
            using (Desk desk = new Desk())
            {
                string a = desk.Picture("pics/a.png", Color.Red);
                string b = desk.Picture("pics/sub/b.png", Color.Blue);
                string c = desk.Picture("pics/sub/deep/c.png", Color.Green);
                desk.Catalogue("pics");
                WallpaperFolderWatcher wpm = new WallpaperFolderWatcher();
                // This one pick raises a single count, so the counts are no longer level when the
                // folder is ignored.
                wpm.GetRandomWallpaper();

                // Counts 1, 1, 2 give the threshold 2, where the ignored picture is parked.
                wpm.IgnoreFolder(new DirectoryInfo(Path.GetDirectoryName(b)), true);
                WallpaperInfo ignored = wpm.GetWallpapers(b, true).Single();
                Assert.True(ignored.IsIgnored);
                Assert.Equal(2, ignored.Count);
                // Ignoring pics/sub flags neither a in the parent folder nor c in the deeper
                // subfolder.
                Assert.False(wpm.GetWallpapers(a, true).Single().IsIgnored);
                Assert.False(wpm.GetWallpapers(c, true).Single().IsIgnored);
                // GetFolders with false returns only the named folder, which now carries the
                // ignored flag.
                Assert.True(wpm.GetFolders(Path.GetDirectoryName(b), false).Single().IsIgnored);

                wpm.IgnoreFolder(new DirectoryInfo(Path.GetDirectoryName(b)), false);
                Assert.False(wpm.GetWallpapers(b, true).Single().IsIgnored);
                // Clearing the flag leaves the count where ignoring put it: it stays 2 and is not
                // restored.
                Assert.Equal(2, wpm.GetWallpapers(b, true).Single().Count);

                File.Delete(c);
                // The file is gone but its row is still found, and ignoring it leaves the flag
                // unset.
                wpm.IgnoreWallpaper(c, true);
                Assert.False(wpm.GetWallpapers(c, true).Single().IsIgnored);
                wpm.Dispose();
            }
        }

        [Fact]
        public void RemoveFolder_RefusesANestedFolder_RemovesAWatchedOneWithItsSubfolders()
        {
            using (Desk desk = new Desk())
            {
                desk.Picture("pics/a.png", Color.Red);
                string b = desk.Picture("pics/sub/b.png", Color.Blue);
                desk.Catalogue("pics");
                WallpaperFolderWatcher wpm = new WallpaperFolderWatcher();

                // pics/sub lies inside the watched folder and was never catalogued itself, so
                // removing it is refused and both pictures stay.
                wpm.RemoveFolder(new DirectoryInfo(Path.GetDirectoryName(b)));
                Assert.Equal(2, wpm.Count());

                // Removing the catalogued root drops its pictures and every folder under it, sub
                // included.
                wpm.RemoveFolder(new DirectoryInfo(Path.Combine(desk.Root, "pics")));
                Assert.Equal(0, wpm.Count());
                Assert.Empty(wpm.GetFolders());
                wpm.Dispose();
            }
        }

        [Fact]
        public void Tree_PlacesNestedFoldersUnderTheClosestShownAncestor_OrderedByPath()
        {
            using (Desk desk = new Desk())
            {
                desk.Picture("z/pics/a.png", Color.Red);
                desk.Picture("z/pics/x/y/b.png", Color.Blue);
                desk.Picture("a/zed/c.png", Color.Green);
                Directory.CreateDirectory(Path.Combine(desk.Root, "m/empty"));
                Directory.CreateDirectory(Path.Combine(desk.Root, "z/pics2"));
                // Four roots are watched, two of them holding no pictures, and these still get
                // tree nodes.
                desk.Catalogue("z/pics", "a/zed", "m/empty", "z/pics2");
                desk.Start();

                // z/pics2 is no subfolder of z/pics, though its name starts the same.
                Assert.Equal(new[] { "zed (1)", "empty (0)", "pics (1)", "pics2 (0)" }, desk.Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // pics/x holds no picture and gets no node, so y hangs directly under pics; the
                // pics node counts only a, not b.
                Assert.Equal("y (1)", desk.Tree.Nodes[2].Nodes.Cast<TreeNode>().Single().Text);
            }
        }

        [Fact]
        public void Hotkeys_WinDigitsCycleScreens_WinAltAsksBeforeDeleting()
        {
            using (Desk desk = new Desk())
            {
                desk.Pictures("red", "blue", "green", "yellow", "white");
                desk.Catalogue("pics");
                desk.Start();
                // Five pictures and two screens, so one cycle can replace both shown pictures with
                // unshown ones.
                string[] shown = desk.Settings.currentWallpapers;

                // 8 is the Win modifier of RegisterHotKey; Win+0 cycles every screen at once.
                desk.Hotkey(Keys.D0, 8);
                string[] cycled = (string[])desk.Settings.currentWallpapers.Clone();
                Assert.Empty(cycled.Intersect(shown));

                // Win+1 replaces only the first screen's picture and keeps the second.
                desk.Hotkey(Keys.D1, 8);
                Assert.NotEqual(cycled[0], desk.Settings.currentWallpapers[0]);
                Assert.Equal(cycled[1], desk.Settings.currentWallpapers[1]);

                string[] before = (string[])desk.Settings.currentWallpapers.Clone();
                bool asked = false;
                // The next form that matches the predicate is answered by clicking No, so nothing
                // is deleted.
                Desk.Answer(f => f.GetType().Name == "MessageBoxForm", box => { asked = true; Desk.Click(box, "No"); });
                // 9 adds Alt (1) to Win: Win+Alt+2 asks before deleting the second screen's
                // picture.
                desk.Hotkey(Keys.D2, 9);
                Assert.True(asked);
                Assert.Equal(before, desk.Settings.currentWallpapers);
                Assert.True(File.Exists(before[1]));
            }
        }

        [Fact]
        public void Cycling_CannotStartWithoutPictures_AndItsItemsAreDisabled()
        {
            using (Desk desk = new Desk())
            {
                desk.Start();
                ToolStripMenuItem startStop = desk.Item("menuCycleStartStop");

                // Clicking start with nothing catalogued must leave the timer off.
                startStop.PerformClick();
                // The opening handler is called by hand so the items' enabled state is computed as
                // when the menu opens.
                desk.Call("menuCycling_Opening", startStop, EventArgs.Empty);

                Assert.False(desk.Get<System.Timers.Timer>("cycleTimer").Enabled);
                Assert.False(startStop.Enabled);
                Assert.False(desk.Item("menuCycleAllScreens").Enabled);
                Assert.Empty(desk.Settings.currentWallpapers);

                // Saved pictures that are gone, with none to pick in their place: the start goes on.
                desk.Window.Close();
                string gone = Path.Combine(desk.Root, "gone.png");
                // Two saved paths that do not exist are written before the second start.
                Velravan.Utilities.XmlSettings.saveXml(new Settings { currentWallpapers = new[] { gone, gone } }, typeof(Settings), desk.Data("settings.xml"));
                desk.Start();
                Assert.True(desk.Window.Visible);
                // The missing saved picture becomes null instead of stopping the window from
                // showing.
                Assert.Null(desk.Settings.currentWallpapers[0]);
            }
        }

        [Fact]
        public void Settings_AnUnreadableFileIsReported_ThenDefaultsAreUsed()
        {
            using (Desk desk = new Desk())
            {
                File.WriteAllText(desk.Data("settings.xml"), "not settings");
                bool reported = false;
                // The error box is matched by its title and dismissed with OK so Start can finish.
                Desk.Answer(f => f.Text == "Unable to load settings", box => { reported = true; Desk.Click(box, "OK"); });

                desk.Start();

                Assert.True(reported);
                // The default interval from a fresh Settings shows the defaults replaced the
                // unreadable file.
                Assert.Equal(new Settings().TimerInterval, desk.Settings.TimerInterval);
            }
        }

        [Fact]
        public void FolderRenamedOnDisk_MovesItsRowsAndTreeNode()
        {
            using (Desk desk = new Desk())
            {
                desk.Picture("pics/a.png", Color.Red);
                string b = desk.Picture("pics/sub/b.png", Color.Blue);
                string c = desk.Picture("pics/subway/c.png", Color.Green);
                desk.Catalogue("pics");
                desk.Start();
                FolderUpdatedEventArgs renamed = null;
                desk.Wpm.FolderUpdated += (sender, e) => renamed = e;
                // moved is pics/sub2, and pics/subway shares the prefix pics/sub.
                string sub = Path.GetDirectoryName(b), moved = sub + "2";

                Directory.Move(sub, moved);

                // The rename arrives from the file watcher on another thread, so the test polls
                // until the event is seen.
                Desk.Until(() => renamed != null);
                Assert.Equal(OperationType.Update, renamed.Operation);
                Assert.Equal(sub, renamed.OldDirectory.FullName);
                Assert.Equal(moved, renamed.Folder.FullName);
                Assert.Equal(Path.Combine(moved, "b.png"), desk.Wpm.GetWallpapers(moved, true).Single().FullName);
                // The old folder keeps no rows once they move to the new path.
                Assert.Empty(desk.Wpm.GetWallpapers(sub, true));
                // A sibling whose name starts the same stays where it is.
                Assert.Equal(c, desk.Wpm.GetWallpapers(Path.GetDirectoryName(c), true).Single().FullName);
                // The tree is ordered by path: sub2 comes before subway because '2' sorts before
                // 'w'.
                Desk.Until(() => desk.Tree.Nodes[0].Nodes.Count == 2 && desk.Tree.Nodes[0].Nodes[0].Text == "sub2 (1)");
                // Handling the rename must not dispose the window.
                Assert.False(desk.Window.IsDisposed);
            }
        }

        [Fact]
        public void Composition_StretchesOrFitsEachPictureIntoItsScreen()
        {
            using (Desk desk = new Desk())
            {
                // The second screen lies left of the first, so the desktop starts at x = -100.
                Rectangle[] screens = { new Rectangle(0, 0, 100, 50), new Rectangle(-100, 0, 100, 50) };
                string wide = desk.Picture("wide.png", Color.Red, 200, 100);
                string square = desk.Picture("square.png", Color.Blue, 50, 50);
                // wide has the screens' 2:1 shape, square is 1:1, and nearly is 100/48, about
                // 2.08, roughly 4% off.
                string nearly = desk.Picture("nearly.png", Color.Green, 100, 48);
                // Pixels a little inside the edges, which drawing blends.
                Func<Bitmap, int, int, int> at = (bitmap, x, y) => bitmap.GetPixel(x, y).ToArgb();

                // false stretches each picture to fill its screen, whatever its shape.
                using (Bitmap stretched = (Bitmap)DesktopWallpaper.CreateMultiDesktopWallpaper(screens, new[] { wide, square }, false, 0.1))
                {
                    // Two 100-by-50 screens side by side give a 200-by-50 bitmap.
                    Assert.Equal(new Size(200, 50), stretched.Size);
                    // The square on the second screen fills bitmap x 0 to 99 in blue.
                    Assert.Equal(Color.Blue.ToArgb(), at(stretched, 2, 2));
                    Assert.Equal(Color.Blue.ToArgb(), at(stretched, 97, 47));
                    Assert.Equal(Color.Red.ToArgb(), at(stretched, 102, 2));
                    Assert.Equal(Color.Red.ToArgb(), at(stretched, 197, 47));
                }

                // Kept in proportion: the square is fitted, centred, between empty bars.
                using (Bitmap fitted = (Bitmap)DesktopWallpaper.CreateMultiDesktopWallpaper(screens, new[] { wide, square }, true, 0.1))
                {
                    // The square fitted into 100 by 50 becomes 50 by 50 at x 25 to 74, leaving
                    // transparent bars at 20 and 80.
                    Assert.Equal(0, fitted.GetPixel(20, 25).A);
                    Assert.Equal(Color.Blue.ToArgb(), at(fitted, 27, 2));
                    Assert.Equal(Color.Blue.ToArgb(), at(fitted, 72, 47));
                    Assert.Equal(0, fitted.GetPixel(80, 25).A);
                    // wide already matches 2:1, so fitting still fills the first screen in red.
                    Assert.Equal(Color.Red.ToArgb(), at(fitted, 102, 2));
                }

                // Within the tolerance a picture is stretched all the same.
                using (Bitmap near = (Bitmap)DesktopWallpaper.CreateMultiDesktopWallpaper(screens, new[] { wide, nearly }, true, 0.1))
                {
                    // nearly's shape is expected to fall within the 0.1 tolerance, so its corners
                    // are filled as if stretched.
                    Assert.Equal(Color.Green.ToArgb(), at(near, 2, 2));
                    Assert.Equal(Color.Green.ToArgb(), at(near, 97, 47));
                }
            }
        }
    }
}
