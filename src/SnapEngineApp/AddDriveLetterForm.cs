/*
 * Lets the user pick a free drive letter for one snapshot and asks the engine to expose the
 * snapshot there. The constructor shows the row's SnapshotId read-only and fills the combo with
 * the letters still free. OK passes the caller's guid, not the displayed cell, to
 * ExposeSnapshotEx; Cancel closes through CancelButton.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SnapEngineApp
{
    /// <summary>
    /// Exposes one snapshot to a drive letter that no logical drive holds. Closes with
    /// DialogResult.OK once the engine has exposed it.
    /// </summary>
    public class AddDriveLetterForm : Form
    {
        private string snapshotGuid;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblSnapshotId;
        private System.Windows.Forms.TextBox tbSnapshotId;
        private System.Windows.Forms.Label lblDriveLetter;
        private System.Windows.Forms.ComboBox cbDriveLetter;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public AddDriveLetterForm(DataGridViewRow row, string snapshotGuid)
        {
            InitializeComponent();
            this.snapshotGuid = snapshotGuid;
            // Display only: the engine is given the snapshotGuid field, so this cell's text is
            // never sent back.
            this.tbSnapshotId.Text = row.Cells["SnapshotId"].Value.ToString();
            FillDriveLetters();
        }

        private void FillDriveLetters()
        {
            var usedDrives = Environment.GetLogicalDrives();
            for (char letter = 'A'; letter <= 'Z'; ++letter)
            {
                string drive = letter + ":";
                // GetLogicalDrives returns roots such as "C:\", so a prefix match on "C:" marks
                // the letter as taken; with C:\ and D:\ present, the list reads A:, B:, E:, and so
                // on.
                if (!usedDrives.Any(d => d.StartsWith(drive, StringComparison.OrdinalIgnoreCase)))
                    this.cbDriveLetter.Items.Add(drive);
            }
            // If every letter is taken the combo stays empty and OK sends an empty drive string.
            if (this.cbDriveLetter.Items.Count > 0)
                this.cbDriveLetter.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Exposed read-only, as the shadow copy service exposes by default.
            int ret = SnapEngine.ExposeSnapshotEx(snapshotGuid, this.cbDriveLetter.Text, false);
            // Zero means exposed and closes the modal dialog; any other code leaves DialogResult
            // unset, so the dialog stays open for another letter.
            if (ret == 0)
                DialogResult = DialogResult.OK;
            else
                MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "Expose Snapshot Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblSnapshotId = new System.Windows.Forms.Label();
            this.tbSnapshotId = new System.Windows.Forms.TextBox();
            this.lblDriveLetter = new System.Windows.Forms.Label();
            this.cbDriveLetter = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSnapshotId
            // 
            this.lblSnapshotId.AutoSize = true;
            this.lblSnapshotId.Location = new System.Drawing.Point(24, 25);
            this.lblSnapshotId.Name = "lblSnapshotId";
            this.lblSnapshotId.Size = new System.Drawing.Size(62, 12);
            this.lblSnapshotId.TabIndex = 0;
            this.lblSnapshotId.Text = "Snapshot ID";
            // 
            // tbSnapshotId
            // 
            this.tbSnapshotId.Location = new System.Drawing.Point(120, 22);
            this.tbSnapshotId.Name = "tbSnapshotId";
            this.tbSnapshotId.ReadOnly = true;
            this.tbSnapshotId.Size = new System.Drawing.Size(254, 22);
            this.tbSnapshotId.TabIndex = 1;
            this.tbSnapshotId.TabStop = false;
            // 
            // lblDriveLetter
            // 
            this.lblDriveLetter.AutoSize = true;
            this.lblDriveLetter.Location = new System.Drawing.Point(24, 59);
            this.lblDriveLetter.Name = "lblDriveLetter";
            this.lblDriveLetter.Size = new System.Drawing.Size(62, 12);
            this.lblDriveLetter.TabIndex = 2;
            this.lblDriveLetter.Text = "Drive Letter";
            // 
            // cbDriveLetter
            // 
            this.cbDriveLetter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDriveLetter.Location = new System.Drawing.Point(120, 56);
            this.cbDriveLetter.Name = "cbDriveLetter";
            this.cbDriveLetter.Size = new System.Drawing.Size(84, 20);
            this.cbDriveLetter.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(118, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(212, 100);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AddDriveLetterForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 140);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cbDriveLetter);
            this.Controls.Add(this.lblDriveLetter);
            this.Controls.Add(this.tbSnapshotId);
            this.Controls.Add(this.lblSnapshotId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDriveLetterForm";
            this.Text = "Expose Snapshot";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
