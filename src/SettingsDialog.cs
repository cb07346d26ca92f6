/*
 * The options dialog behind Settings...: MainWindow builds it from its Settings and, after OK,
 * copies the public fields back.
 */
using System;
using System.Windows.Forms;

namespace Velravan.Wallpapers
{
    public partial class SettingsDialog : Form
    {
        /// <summary>
        /// Milliseconds in one unit of the interval, in the order of the unit box: seconds,
        /// minutes, hours.
        /// </summary>
        private static readonly int[] Multipliers = { 1000, 60000, 3600000 };

        /// <summary>
        /// Filled only by okButton_Click, so after Cancel they keep their defaults, false and 0,
        /// and should be read only after OK.
        /// </summary>
        public bool minimize;
        public bool cycleAtStart;
        public bool useWorkspace;
        public bool constrainProportions;
        public bool setWallpapersOnDisplayChange;
        public bool numpadHotkeys;
        public bool numberHotkeys;
        /// <summary>
        /// Interval times multiplier is the cycle period in milliseconds, e.g. 30 and 60000 give 30
        /// minutes.
        /// </summary>
        public int interval;
        public int multiplier;

        /// <summary>
        /// Parameters match the Settings fields of the same names; they only set the controls.
        /// </summary>
        public SettingsDialog(bool minimizeOnStartup, bool cycleAtStartup, bool scaleToWorkspace, bool constrainProportions, bool setWallpaperOnDisplayChange, bool numpadHotkeys, bool numberHotkeys, int cycleInterval, int cycleMultiplier)
        {
            InitializeComponent();

            this.minimizeBox.Checked = minimizeOnStartup;
            this.cycleAtStartBox.Checked = cycleAtStartup;
            this.workspaceBox.Checked = scaleToWorkspace;
            this.proportionsBox.Checked = constrainProportions;
            this.displayChangeBox.Checked = setWallpaperOnDisplayChange;
            this.numpadBox.Checked = numpadHotkeys;
            this.numberBox.Checked = numberHotkeys;
            // NumericUpDown rejects a value outside 1..100000 with ArgumentOutOfRangeException, so
            // cycleInterval must lie in that range.
            this.intervalBox.Value = cycleInterval;
            // A multiplier not in Multipliers gives IndexOf -1, which Math.Max lifts to 0, showing
            // seconds; 60000 selects index 1, minutes.
            this.unitBox.SelectedIndex = Math.Max(0, Array.IndexOf(Multipliers, cycleMultiplier));
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.minimize = this.minimizeBox.Checked;
            this.cycleAtStart = this.cycleAtStartBox.Checked;
            this.useWorkspace = this.workspaceBox.Checked;
            this.constrainProportions = this.proportionsBox.Checked;
            this.setWallpapersOnDisplayChange = this.displayChangeBox.Checked;
            this.numpadHotkeys = this.numpadBox.Checked;
            this.numberHotkeys = this.numberBox.Checked;
            this.interval = (int)this.intervalBox.Value;
            // The inverse of the constructor's lookup: 5 with hours stores interval 5 and
            // multiplier 3600000, which once copied into Settings gives a TimerInterval of
            // 18000000 ms.
            this.multiplier = Multipliers[this.unitBox.SelectedIndex];
        }
    }
}
