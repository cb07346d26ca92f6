/*
 * The user's options, written to settings.xml by XmlSettings when the main window closes and read
 * back at the next start. Public fields are what XmlSerializer stores; TimerInterval is worked out
 * from them and not stored.
 */
using System;

namespace Velravan.Wallpapers
{
    public class Settings
    {
        /// <summary>
        /// One picture path per Screen.AllScreens index.
        /// </summary>
        public string[] currentWallpapers;
        public bool minimizeOnStartup = false;
        public bool cycleAtStartup = false;
        public bool scaleToWorkspace = false;
        public bool constrainProportions = true;
        public bool setWallpaperOnDisplayChange = true;
        public bool numpadHotkeys = true;
        public bool numberHotkeys = true;
        /// <summary>
        /// How many units of cycleMultiplier milliseconds pass between two cycles.
        /// </summary>
        public int cycleInterval = 30;
        /// <summary>
        /// Milliseconds in one unit of cycleInterval: 1000 seconds, 60000 minutes, 3600000 hours.
        /// </summary>
        public int cycleMultiplier = 60000;
        /// <summary>
        /// How far, as a share of the screen's aspect ratio, a picture's aspect ratio may differ
        /// and still be stretched to fill the screen when constrainProportions is set.
        /// </summary>
        public double stretchTolerance = 0.1;

        /// <summary>
        /// The cycle timer's interval in milliseconds.
        /// </summary>
        public double TimerInterval
        {
            get { return (double)cycleInterval * cycleMultiplier; }
        }
    }
}
