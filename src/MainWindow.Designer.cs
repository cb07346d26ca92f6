namespace Velravan.Wallpapers
{
    partial class MainWindow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.folderListViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFolderToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.cycleWallpapersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCycleStartStop = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCycleAllScreens = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCycleScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteWallpaperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutWallpaperRandomizerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.trayContextMenuRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.trayContextMenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.startCyclingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDeleteFromTray = new System.Windows.Forms.ToolStripMenuItem();
            this.trayContextMenuCycleScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.trayContextMenuCycleAllScreens = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.folderListViewContextMenu.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.trayContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // folderListViewContextMenu
            // 
            this.folderListViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFolderToolStripMenuItem1,
            this.removeFolderToolStripMenuItem});
            this.folderListViewContextMenu.Name = "contextMenuStrip1";
            this.folderListViewContextMenu.Size = new System.Drawing.Size(147, 48);
            this.folderListViewContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.folderListViewContextMenu_Opening);
            // 
            // addFolderToolStripMenuItem1
            // 
            this.addFolderToolStripMenuItem1.Image = global::Velravan.Wallpapers.Properties.Resources.folder;
            this.addFolderToolStripMenuItem1.Name = "addFolderToolStripMenuItem1";
            this.addFolderToolStripMenuItem1.Size = new System.Drawing.Size(146, 22);
            this.addFolderToolStripMenuItem1.Text = "Add Folder...";
            this.addFolderToolStripMenuItem1.Click += new System.EventHandler(this.menuAddFolder_Click);
            // 
            // removeFolderToolStripMenuItem
            // 
            this.removeFolderToolStripMenuItem.Image = global::Velravan.Wallpapers.Properties.Resources.delete;
            this.removeFolderToolStripMenuItem.Name = "removeFolderToolStripMenuItem";
            this.removeFolderToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.removeFolderToolStripMenuItem.Text = "Remove Folder";
            this.removeFolderToolStripMenuItem.Click += new System.EventHandler(this.menuRemoveFolder_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(153, 6);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "folder.png");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.treeView1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(646, 386);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Folders";
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.CheckBoxes = true;
            this.treeView1.ContextMenuStrip = this.folderListViewContextMenu;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Location = new System.Drawing.Point(3, 16);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(640, 367);
            this.treeView1.Sorted = true;
            this.treeView1.TabIndex = 5;
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCheck);
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.folderListView_KeyPress);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 410);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(646, 22);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(631, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(646, 386);
            this.panel2.TabIndex = 9;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.cycleWallpapersToolStripMenuItem,
            this.settingsToolStripMenuItem1,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(646, 24);
            this.menuStrip1.TabIndex = 10;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFolderToolStripMenuItem,
            this.toolStripSeparator1,
            this.menuExit});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(35, 20);
            this.toolStripMenuItem1.Text = "File";
            // 
            // addFolderToolStripMenuItem
            // 
            this.addFolderToolStripMenuItem.Image = global::Velravan.Wallpapers.Properties.Resources.folder;
            this.addFolderToolStripMenuItem.Name = "addFolderToolStripMenuItem";
            this.addFolderToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.addFolderToolStripMenuItem.Text = "Add Folder...";
            this.addFolderToolStripMenuItem.Click += new System.EventHandler(this.menuAddFolder_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(135, 6);
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(138, 22);
            this.menuExit.Text = "Exit Program";
            this.menuExit.Click += new System.EventHandler(this.menuQuit_Click);
            // 
            // cycleWallpapersToolStripMenuItem
            // 
            this.cycleWallpapersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCycleStartStop,
            this.toolStripSeparator2,
            this.menuCycleAllScreens,
            this.menuCycleScreen,
            this.toolStripSeparator5,
            this.deleteWallpaperToolStripMenuItem});
            this.cycleWallpapersToolStripMenuItem.Name = "cycleWallpapersToolStripMenuItem";
            this.cycleWallpapersToolStripMenuItem.Size = new System.Drawing.Size(101, 20);
            this.cycleWallpapersToolStripMenuItem.Text = "Cycle Wallpapers";
            this.cycleWallpapersToolStripMenuItem.DropDownOpening += new System.EventHandler(this.menuCycling_Opening);
            // 
            // menuCycleStartStop
            // 
            this.menuCycleStartStop.Image = global::Velravan.Wallpapers.Properties.Resources.start;
            this.menuCycleStartStop.Name = "menuCycleStartStop";
            this.menuCycleStartStop.Size = new System.Drawing.Size(156, 22);
            this.menuCycleStartStop.Text = "Start Cycling";
            this.menuCycleStartStop.Click += new System.EventHandler(this.menuCycleStart_Click);
            // 
            // menuCycleAllScreens
            // 
            this.menuCycleAllScreens.Image = global::Velravan.Wallpapers.Properties.Resources.desktops;
            this.menuCycleAllScreens.Name = "menuCycleAllScreens";
            this.menuCycleAllScreens.Size = new System.Drawing.Size(156, 22);
            this.menuCycleAllScreens.Text = "Cycle All Screens";
            this.menuCycleAllScreens.Click += new System.EventHandler(this.menuCycleNow_Click);
            // 
            // menuCycleScreen
            // 
            this.menuCycleScreen.Image = global::Velravan.Wallpapers.Properties.Resources.Desktastic;
            this.menuCycleScreen.Name = "menuCycleScreen";
            this.menuCycleScreen.Size = new System.Drawing.Size(156, 22);
            this.menuCycleScreen.Text = "Cycle Screen";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(153, 6);
            // 
            // deleteWallpaperToolStripMenuItem
            // 
            this.deleteWallpaperToolStripMenuItem.Image = global::Velravan.Wallpapers.Properties.Resources.delete;
            this.deleteWallpaperToolStripMenuItem.Name = "deleteWallpaperToolStripMenuItem";
            this.deleteWallpaperToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.deleteWallpaperToolStripMenuItem.Text = "Delete Wallpaper";
            // 
            // settingsToolStripMenuItem1
            // 
            this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
            this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(70, 20);
            this.settingsToolStripMenuItem1.Text = "Settings...";
            this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutWallpaperRandomizerToolStripMenuItem});
            this.aboutToolStripMenuItem.Image = global::Velravan.Wallpapers.Properties.Resources.help;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.aboutToolStripMenuItem.Text = "Help";
            // 
            // aboutWallpaperRandomizerToolStripMenuItem
            // 
            this.aboutWallpaperRandomizerToolStripMenuItem.Image = global::Velravan.Wallpapers.Properties.Resources.info;
            this.aboutWallpaperRandomizerToolStripMenuItem.Name = "aboutWallpaperRandomizerToolStripMenuItem";
            this.aboutWallpaperRandomizerToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.aboutWallpaperRandomizerToolStripMenuItem.Text = "About...";
            this.aboutWallpaperRandomizerToolStripMenuItem.Click += new System.EventHandler(this.aboutWallpaperRandomizerToolStripMenuItem_Click);
            // 
            // trayIcon
            // 
            this.trayIcon.ContextMenuStrip = this.trayContextMenu;
            this.trayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("trayIcon.Icon")));
            this.trayIcon.Text = "Wallpaper Randomizer";
            this.trayIcon.DoubleClick += new System.EventHandler(this.MainWindow_Restore);
            // 
            // trayContextMenu
            // 
            this.trayContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trayContextMenuRestore,
            this.trayContextMenuExit,
            this.toolStripSeparator9,
            this.startCyclingToolStripMenuItem,
            this.toolStripSeparator8,
            this.menuDeleteFromTray,
            this.trayContextMenuCycleScreen,
            this.trayContextMenuCycleAllScreens});
            this.trayContextMenu.Name = "trayMenu";
            this.trayContextMenu.Size = new System.Drawing.Size(157, 148);
            this.trayContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.trayMenu_Opening);
            // 
            // trayContextMenuRestore
            // 
            this.trayContextMenuRestore.Name = "trayContextMenuRestore";
            this.trayContextMenuRestore.Size = new System.Drawing.Size(156, 22);
            this.trayContextMenuRestore.Text = "Restore";
            this.trayContextMenuRestore.Click += new System.EventHandler(this.MainWindow_Restore);
            // 
            // trayContextMenuExit
            // 
            this.trayContextMenuExit.Name = "trayContextMenuExit";
            this.trayContextMenuExit.Size = new System.Drawing.Size(156, 22);
            this.trayContextMenuExit.Text = "Quit";
            this.trayContextMenuExit.Click += new System.EventHandler(this.menuQuit_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(153, 6);
            // 
            // startCyclingToolStripMenuItem
            // 
            this.startCyclingToolStripMenuItem.Name = "startCyclingToolStripMenuItem";
            this.startCyclingToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.startCyclingToolStripMenuItem.Text = "Start Cycling";
            this.startCyclingToolStripMenuItem.Click += new System.EventHandler(this.menuCycleStart_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(153, 6);
            // 
            // menuDeleteFromTray
            // 
            this.menuDeleteFromTray.Name = "menuDeleteFromTray";
            this.menuDeleteFromTray.Size = new System.Drawing.Size(156, 22);
            this.menuDeleteFromTray.Text = "Delete Wallpaper";
            // 
            // trayContextMenuCycleScreen
            // 
            this.trayContextMenuCycleScreen.Name = "trayContextMenuCycleScreen";
            this.trayContextMenuCycleScreen.Size = new System.Drawing.Size(156, 22);
            this.trayContextMenuCycleScreen.Text = "Cycle Screen";
            // 
            // trayContextMenuCycleAllScreens
            // 
            this.trayContextMenuCycleAllScreens.Name = "trayContextMenuCycleAllScreens";
            this.trayContextMenuCycleAllScreens.Size = new System.Drawing.Size(156, 22);
            this.trayContextMenuCycleAllScreens.Text = "Cycle All Screens";
            this.trayContextMenuCycleAllScreens.Click += new System.EventHandler(this.menuCycleNow_Click);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(646, 432);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(393, 187);
            this.Name = "MainWindow";
            this.Text = "Wallpaper Randomizer";
            this.Resize += new System.EventHandler(this.MainWindow_Resized);
            this.Shown += new System.EventHandler(this.MainWindow_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainWindow_KeyUp);
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.folderListViewContextMenu.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.trayContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.ToolStripMenuItem cycleWallpapersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip folderListViewContextMenu;
        private System.Windows.Forms.ToolStripMenuItem addFolderToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem removeFolderToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon trayIcon;
        private System.Windows.Forms.ContextMenuStrip trayContextMenu;
        private System.Windows.Forms.ToolStripMenuItem trayContextMenuRestore;
        private System.Windows.Forms.ToolStripMenuItem trayContextMenuCycleScreen;
        private System.Windows.Forms.ToolStripMenuItem trayContextMenuCycleAllScreens;
        private System.Windows.Forms.ToolStripMenuItem trayContextMenuExit;
        private System.Windows.Forms.ToolStripMenuItem menuCycleStartStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem menuCycleAllScreens;
        private System.Windows.Forms.ToolStripMenuItem menuCycleScreen;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ToolStripMenuItem menuDeleteFromTray;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem startCyclingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteWallpaperToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutWallpaperRandomizerToolStripMenuItem;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
