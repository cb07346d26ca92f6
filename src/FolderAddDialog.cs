/*
 * The filter dialog shown after a folder is accepted: it lists the folder and every folder beneath
 * it on disk, all in use; on OK each folder left unchecked is ignored.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Velravan.Wallpapers
{
    public partial class FolderAddDialog : Form
    {
        private WallpaperFolderWatcher wpm;

        public FolderAddDialog(WallpaperFolderWatcher wpm, string path)
        {
            InitializeComponent();
            this.wpm = wpm;

            this.folderList.Items.Add(path, true);
            foreach (string folder in Directory.GetDirectories(path, "*", SearchOption.AllDirectories))
                this.folderList.Items.Add(folder, true);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.folderList.Items.Count; i++) {
                if (!this.folderList.GetItemChecked(i))
                    this.wpm.IgnoreFolder(new DirectoryInfo((string)this.folderList.Items[i]), true);
            }
        }
    }
}
