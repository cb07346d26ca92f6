/*
 * Opened by double-clicking a folder in the tree: shows the folder's catalogued pictures as
 * thumbnails, checked while in use. Unchecking one ignores it; its context menu puts it on a screen.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Velravan.Wallpapers
{
    public partial class ImageBrowser : Form
    {
        private DirectoryInfo folder;
        private MainWindow owner;
        private WallpaperFolderWatcher wpm;

        public ImageBrowser(DirectoryInfo folder, MainWindow owner, WallpaperFolderWatcher wpm)
        {
            InitializeComponent();
            this.folder = folder;
            this.owner = owner;
            this.wpm = wpm;
            this.Text = folder.FullName;

            // Item names are zero-based screen indexes, as in MainWindow.menuScreens_Populate.
            for (int i = 0; i < Screen.AllScreens.Length; i++)
                this.screenMenu.Items.Add(new ToolStripMenuItem("Screen " + (i + 1), null, new EventHandler(this.screenMenuItem_Click), "" + i));
        }

        /// <summary>
        /// Fills the view, then listens for checks, so only the user's changes reach the watcher.
        /// </summary>
        private void ImageBrowser_Load(object sender, EventArgs e)
        {
            foreach (WallpaperInfo wp in this.wpm.GetWallpapers(this.folder.FullName, true))
            {
                using (Image picture = Image.FromFile(wp.FullName))
                    this.thumbnails.Images.Add(picture.GetThumbnailImage(this.thumbnails.ImageSize.Width, this.thumbnails.ImageSize.Height, null, IntPtr.Zero));

                ListViewItem item = new ListViewItem(Path.GetFileName(wp.FullName), this.thumbnails.Images.Count - 1);
                item.Name = wp.FullName;
                item.Checked = !wp.IsIgnored;
                this.imageView.Items.Add(item);
            }

            this.imageView.ItemChecked += new ItemCheckedEventHandler(this.imageView_ItemChecked);
        }

        private void imageView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            this.wpm.IgnoreWallpaper(e.Item.Name, !e.Item.Checked);
        }

        /// <summary>
        /// Puts the selected picture on the screen the item names and redraws the desktop; a
        /// screen with no slot in currentWallpapers is left alone, as cycleSingleScreen does.
        /// </summary>
        private void screenMenuItem_Click(object sender, EventArgs e)
        {
            int screen = int.Parse(((ToolStripMenuItem)sender).Name);

            foreach (ListViewItem item in this.imageView.SelectedItems)
            {
                if (screen < this.owner.settings.currentWallpapers.Length)
                    this.owner.settings.currentWallpapers[screen] = item.Name;
            }

            this.owner.SetWallpapers();
        }
    }
}
