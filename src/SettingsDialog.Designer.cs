namespace Velravan.Wallpapers
{
    partial class SettingsDialog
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
            this.minimizeBox = new System.Windows.Forms.CheckBox();
            this.cycleAtStartBox = new System.Windows.Forms.CheckBox();
            this.workspaceBox = new System.Windows.Forms.CheckBox();
            this.proportionsBox = new System.Windows.Forms.CheckBox();
            this.displayChangeBox = new System.Windows.Forms.CheckBox();
            this.numpadBox = new System.Windows.Forms.CheckBox();
            this.numberBox = new System.Windows.Forms.CheckBox();
            this.intervalLabel = new System.Windows.Forms.Label();
            this.intervalBox = new System.Windows.Forms.NumericUpDown();
            this.unitBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.intervalBox)).BeginInit();
            this.SuspendLayout();
            // 
            // minimizeBox
            // 
            this.minimizeBox.AutoSize = true;
            this.minimizeBox.Location = new System.Drawing.Point(12, 12);
            this.minimizeBox.Name = "minimizeBox";
            this.minimizeBox.Text = "Minimize to the tray at startup";
            // 
            // cycleAtStartBox
            // 
            this.cycleAtStartBox.AutoSize = true;
            this.cycleAtStartBox.Location = new System.Drawing.Point(12, 35);
            this.cycleAtStartBox.Name = "cycleAtStartBox";
            this.cycleAtStartBox.Text = "Start cycling at startup";
            // 
            // workspaceBox
            // 
            this.workspaceBox.AutoSize = true;
            this.workspaceBox.Location = new System.Drawing.Point(12, 58);
            this.workspaceBox.Name = "workspaceBox";
            this.workspaceBox.Text = "Scale pictures to the working area, leaving the taskbar out";
            // 
            // proportionsBox
            // 
            this.proportionsBox.AutoSize = true;
            this.proportionsBox.Location = new System.Drawing.Point(12, 81);
            this.proportionsBox.Name = "proportionsBox";
            this.proportionsBox.Text = "Keep the proportions of pictures";
            // 
            // displayChangeBox
            // 
            this.displayChangeBox.AutoSize = true;
            this.displayChangeBox.Location = new System.Drawing.Point(12, 104);
            this.displayChangeBox.Name = "displayChangeBox";
            this.displayChangeBox.Text = "Redraw the wallpapers when the screens change";
            // 
            // numpadBox
            // 
            this.numpadBox.AutoSize = true;
            this.numpadBox.Location = new System.Drawing.Point(12, 127);
            this.numpadBox.Name = "numpadBox";
            this.numpadBox.Text = "Hotkeys Win+NumPad0..9";
            // 
            // numberBox
            // 
            this.numberBox.AutoSize = true;
            this.numberBox.Location = new System.Drawing.Point(12, 150);
            this.numberBox.Name = "numberBox";
            this.numberBox.Text = "Hotkeys Win+0..9";
            // 
            // intervalLabel
            // 
            this.intervalLabel.AutoSize = true;
            this.intervalLabel.Location = new System.Drawing.Point(12, 180);
            this.intervalLabel.Name = "intervalLabel";
            this.intervalLabel.Text = "Cycle every";
            // 
            // intervalBox
            // 
            this.intervalBox.Location = new System.Drawing.Point(90, 178);
            this.intervalBox.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.intervalBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.intervalBox.Name = "intervalBox";
            this.intervalBox.Size = new System.Drawing.Size(70, 20);
            // 
            // unitBox
            // 
            this.unitBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.unitBox.Items.AddRange(new object[] { "seconds", "minutes", "hours" });
            this.unitBox.Location = new System.Drawing.Point(170, 178);
            this.unitBox.Name = "unitBox";
            this.unitBox.Size = new System.Drawing.Size(90, 21);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(216, 215);
            this.okButton.Name = "okButton";
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 215);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Text = "Cancel";
            // 
            // SettingsDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 250);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.minimizeBox, this.cycleAtStartBox, this.workspaceBox, this.proportionsBox, this.displayChangeBox,
            this.numpadBox, this.numberBox, this.intervalLabel, this.intervalBox, this.unitBox, this.okButton, this.cancelButton});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.intervalBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox minimizeBox;
        private System.Windows.Forms.CheckBox cycleAtStartBox;
        private System.Windows.Forms.CheckBox workspaceBox;
        private System.Windows.Forms.CheckBox proportionsBox;
        private System.Windows.Forms.CheckBox displayChangeBox;
        private System.Windows.Forms.CheckBox numpadBox;
        private System.Windows.Forms.CheckBox numberBox;
        private System.Windows.Forms.Label intervalLabel;
        private System.Windows.Forms.NumericUpDown intervalBox;
        private System.Windows.Forms.ComboBox unitBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
