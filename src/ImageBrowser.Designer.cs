namespace Velravan.Wallpapers
{
    partial class ImageBrowser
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
            this.imageView = new System.Windows.Forms.ListView();
            this.screenMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.thumbnails = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageView
            // 
            this.imageView.CheckBoxes = true;
            this.imageView.ContextMenuStrip = this.screenMenu;
            this.imageView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imageView.LargeImageList = this.thumbnails;
            this.imageView.MultiSelect = false;
            this.imageView.Name = "imageView";
            // 
            // screenMenu
            // 
            this.screenMenu.Name = "screenMenu";
            // 
            // thumbnails
            // 
            this.thumbnails.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.thumbnails.ImageSize = new System.Drawing.Size(96, 72);
            // 
            // ImageBrowser
            // 
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.imageView);
            this.Name = "ImageBrowser";
            this.Load += new System.EventHandler(this.ImageBrowser_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView imageView;
        private System.Windows.Forms.ContextMenuStrip screenMenu;
        private System.Windows.Forms.ImageList thumbnails;
    }
}
