namespace Velravan.Wallpapers.Properties
{
    /// <summary>
    /// Strongly-typed access to Resources.resx: the menu and tree images.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Velravan.Wallpapers.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap folder
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("folder"); }
        }

        internal static global::System.Drawing.Bitmap stop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("stop"); }
        }

        internal static global::System.Drawing.Bitmap start
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("start"); }
        }

        internal static global::System.Drawing.Bitmap delete
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("delete"); }
        }

        internal static global::System.Drawing.Bitmap desktops
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("desktops"); }
        }

        internal static global::System.Drawing.Bitmap Desktastic
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Desktastic"); }
        }

        internal static global::System.Drawing.Bitmap help
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("help"); }
        }

        internal static global::System.Drawing.Bitmap info
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("info"); }
        }
    }
}
