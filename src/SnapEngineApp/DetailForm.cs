/*
 * Shows a read-only detail view of one grid row describing a snapshot. The constructor builds the
 * controls, keeps the row, then copies each named cell into its text box. Two cells are converted
 * on the way: the creation timestamp from Unix seconds to a formatted date, and the attribute
 * number into one flag name per line. The Close button only closes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SnapEngineApp
{
    public class DetailForm : Form
    {
        /// <summary>
        /// Held by reference and read once, in DisplayRowData, during construction.
        /// </summary>
        private DataGridViewRow selectedRow;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblSnapshotId;
        private System.Windows.Forms.TextBox tbSnapshotId;
        private System.Windows.Forms.Label lblSnapshotSetId;
        private System.Windows.Forms.Label lblSnapshotsCount;
        private System.Windows.Forms.Label lblSnapshotDeviceObject;
        private System.Windows.Forms.Label lblOriginalVolumeName;
        private System.Windows.Forms.Label lblOriginatingMachine;
        private System.Windows.Forms.Label lblServiceMachine;
        private System.Windows.Forms.Label lblExposedName;
        private System.Windows.Forms.Label lblExposedPath;
        private System.Windows.Forms.Label lblSnapshotAttributes;
        private System.Windows.Forms.Label lblCreationTime;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox tbSnapshotSetId;
        private System.Windows.Forms.TextBox tbSnapshotsCount;
        private System.Windows.Forms.TextBox tbSnapshotDeviceObject;
        private System.Windows.Forms.TextBox tbOriginalVolumeName;
        private System.Windows.Forms.TextBox tbOriginatingMachine;
        private System.Windows.Forms.TextBox tbServiceMachine;
        private System.Windows.Forms.TextBox tbExposedName;
        private System.Windows.Forms.TextBox tbExposedPath;
        private System.Windows.Forms.TextBox tbSnapshotAttributes;
        private System.Windows.Forms.TextBox tbCreationTime;

        public DetailForm(DataGridViewRow row)
        {
            // Must run first, because the text boxes stay null until InitializeComponent creates
            // them, and DisplayRowData would then throw.
            InitializeComponent();
            this.selectedRow = row;
            DisplayRowData();
        }

        private void DisplayRowData()
        {
            // Cells are looked up by column name, so a missing column throws ArgumentException. A
            // null cell Value throws NullReferenceException at ToString.
            this.tbSnapshotId.Text = selectedRow.Cells["SnapshotId"].Value.ToString();
            this.tbSnapshotSetId.Text = selectedRow.Cells["SnapshotSetId"].Value.ToString();
            this.tbSnapshotsCount.Text = selectedRow.Cells["SnapshotsCount"].Value.ToString();
            this.tbSnapshotDeviceObject.Text = selectedRow.Cells["SnapshotDeviceObject"].Value.ToString();
            this.tbOriginalVolumeName.Text = selectedRow.Cells["OriginalVolumeName"].Value.ToString();
            this.tbOriginatingMachine.Text = selectedRow.Cells["OriginatingMachine"].Value.ToString();
            this.tbServiceMachine.Text = selectedRow.Cells["ServiceMachine"].Value.ToString();
            this.tbExposedName.Text = selectedRow.Cells["ExposedName"].Value.ToString();
            this.tbExposedPath.Text = selectedRow.Cells["ExposedPath"].Value.ToString();
            // The cell's text must be whole Unix seconds, or long.Parse throws FormatException.
            this.tbCreationTime.Text = convertTimestampToDateTime(selectedRow.Cells["CreationTimestamp"].Value.ToString());
            setSnapshotAttributesTextBox(selectedRow.Cells["SnapshotAttributes"].Value.ToString());

        }

        /// <summary>
        /// FromUnixTimeSeconds gives a zero (UTC) offset, so the time is shown in UTC, on a 12-hour
        /// clock with a culture-dependent AM/PM marker. For example, "86400" becomes "1970-01-02
        /// 12:00:00 AM".
        /// </summary>
        private string convertTimestampToDateTime(string timestamp)
        {
            // Format the Unix seconds to a string displaying the year, month, day, hours, minutes, seconds, AM/PM.
            return DateTimeOffset.FromUnixTimeSeconds(long.Parse(timestamp)).ToString("yyyy-MM-dd hh:mm:ss tt");
        }

        /// <summary>
        /// uint.Parse throws on a negative or non-numeric value. Example: "33" (0x21) sets 0x20 and
        /// 0x01, so the lines are Transportable, Auto_Release, Persistent, in that order.
        /// </summary>
        private void setSnapshotAttributesTextBox(string attrText)
        {
            // Parse the attribute flags as a uint.
            uint attr = uint.Parse(attrText);

            // Create a StringBuilder to store the attributes.
            System.Text.StringBuilder attributes = new System.Text.StringBuilder();

            // Check each attribute and add it to the StringBuilder if it is set.
            if ((attr & 0x00000020) != 0)
                attributes.AppendLine("Transportable");
            // This pair always adds one line, so the output is never empty; "0" yields only
            // "Auto_Release".
            if ((attr & 0x00000008) != 0)
                attributes.AppendLine("No_Auto_Release");
            else
                attributes.AppendLine("Auto_Release");
            if ((attr & 0x00000001) != 0)
                attributes.AppendLine("Persistent");
            if ((attr & 0x00000004) != 0)
                attributes.AppendLine("Client_accessible");
            if ((attr & 0x00010000) != 0)
                attributes.AppendLine("Hardware");
            if ((attr & 0x00000010) != 0)
                attributes.AppendLine("No_Writers");
            if ((attr & 0x00080000) != 0)
                attributes.AppendLine("Imported");
            if ((attr & 0x00040000) != 0)
                attributes.AppendLine("Plex");
            if ((attr & 0x00020000) != 0)
                attributes.AppendLine("Differential");
            if ((attr & 0x00000040) != 0)
                attributes.AppendLine("Not_Surfaced");
            // Because of the else-if, when both 0x00100000 and 0x00200000 are set, only
            // "Exposed_Locally" is listed.
            if ((attr & 0x00100000) != 0)
                attributes.AppendLine("Exposed_Locally");
            else if ((attr & 0x00200000) != 0)
                attributes.AppendLine("Expose_Remotely");
            if ((attr & 0x00400000) != 0)
                attributes.AppendLine("Auto_Recover");
            if ((attr & 0x00800000) != 0)
                attributes.AppendLine("Rollback_Recovery");

            // Set the Text property of the Text Box to the StringBuilder's ToString.
            tbSnapshotAttributes.Text = attributes.ToString();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The components container is released only on explicit disposal and when non-null;
        /// base.Dispose then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are built and positioned. Every text box is
        /// ReadOnly with TabStop off, so Tab skips the text boxes. The attributes box is multiline
        /// with a vertical scrollbar so that each flag line from setSnapshotAttributesTextBox can
        /// be seen.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSnapshotId = new System.Windows.Forms.Label();
            this.tbSnapshotId = new System.Windows.Forms.TextBox();
            this.lblSnapshotSetId = new System.Windows.Forms.Label();
            this.lblSnapshotsCount = new System.Windows.Forms.Label();
            this.lblSnapshotDeviceObject = new System.Windows.Forms.Label();
            this.lblOriginalVolumeName = new System.Windows.Forms.Label();
            this.lblOriginatingMachine = new System.Windows.Forms.Label();
            this.lblServiceMachine = new System.Windows.Forms.Label();
            this.lblExposedName = new System.Windows.Forms.Label();
            this.lblExposedPath = new System.Windows.Forms.Label();
            this.lblSnapshotAttributes = new System.Windows.Forms.Label();
            this.lblCreationTime = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbSnapshotSetId = new System.Windows.Forms.TextBox();
            this.tbSnapshotsCount = new System.Windows.Forms.TextBox();
            this.tbSnapshotDeviceObject = new System.Windows.Forms.TextBox();
            this.tbOriginalVolumeName = new System.Windows.Forms.TextBox();
            this.tbOriginatingMachine = new System.Windows.Forms.TextBox();
            this.tbServiceMachine = new System.Windows.Forms.TextBox();
            this.tbExposedName = new System.Windows.Forms.TextBox();
            this.tbExposedPath = new System.Windows.Forms.TextBox();
            this.tbSnapshotAttributes = new System.Windows.Forms.TextBox();
            this.tbCreationTime = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblSnapshotId
            // 
            this.lblSnapshotId.AutoSize = true;
            this.lblSnapshotId.Location = new System.Drawing.Point(57, 25);
            this.lblSnapshotId.Name = "lblSnapshotId";
            this.lblSnapshotId.Size = new System.Drawing.Size(62, 12);
            this.lblSnapshotId.TabIndex = 0;
            this.lblSnapshotId.Text = "Snapshot ID";
            // 
            // tbSnapshotId
            // 
            this.tbSnapshotId.Location = new System.Drawing.Point(215, 22);
            this.tbSnapshotId.Name = "tbSnapshotId";
            this.tbSnapshotId.ReadOnly = true;
            this.tbSnapshotId.Size = new System.Drawing.Size(254, 22);
            this.tbSnapshotId.TabIndex = 1;
            this.tbSnapshotId.TabStop = false;
            // 
            // lblSnapshotSetId
            // 
            this.lblSnapshotSetId.AutoSize = true;
            this.lblSnapshotSetId.Location = new System.Drawing.Point(57, 56);
            this.lblSnapshotSetId.Name = "lblSnapshotSetId";
            this.lblSnapshotSetId.Size = new System.Drawing.Size(76, 12);
            this.lblSnapshotSetId.TabIndex = 2;
            this.lblSnapshotSetId.Text = "SnapshotSet ID";
            // 
            // lblSnapshotsCount
            // 
            this.lblSnapshotsCount.AutoSize = true;
            this.lblSnapshotsCount.Location = new System.Drawing.Point(57, 90);
            this.lblSnapshotsCount.Name = "lblSnapshotsCount";
            this.lblSnapshotsCount.Size = new System.Drawing.Size(79, 12);
            this.lblSnapshotsCount.TabIndex = 3;
            this.lblSnapshotsCount.Text = "Snapshot Count";
            // 
            // lblSnapshotDeviceObject
            // 
            this.lblSnapshotDeviceObject.AutoSize = true;
            this.lblSnapshotDeviceObject.Location = new System.Drawing.Point(57, 121);
            this.lblSnapshotDeviceObject.Name = "lblSnapshotDeviceObject";
            this.lblSnapshotDeviceObject.Size = new System.Drawing.Size(115, 12);
            this.lblSnapshotDeviceObject.TabIndex = 4;
            this.lblSnapshotDeviceObject.Text = "Snapshot Device Object";
            // 
            // lblOriginalVolumeName
            // 
            this.lblOriginalVolumeName.AutoSize = true;
            this.lblOriginalVolumeName.Location = new System.Drawing.Point(57, 155);
            this.lblOriginalVolumeName.Name = "lblOriginalVolumeName";
            this.lblOriginalVolumeName.Size = new System.Drawing.Size(113, 12);
            this.lblOriginalVolumeName.TabIndex = 5;
            this.lblOriginalVolumeName.Text = "Original Volume Name";
            // 
            // lblOriginatingMachine
            // 
            this.lblOriginatingMachine.AutoSize = true;
            this.lblOriginatingMachine.Location = new System.Drawing.Point(57, 189);
            this.lblOriginatingMachine.Name = "lblOriginatingMachine";
            this.lblOriginatingMachine.Size = new System.Drawing.Size(101, 12);
            this.lblOriginatingMachine.TabIndex = 6;
            this.lblOriginatingMachine.Text = "Originating Machine";
            // 
            // lblServiceMachine
            // 
            this.lblServiceMachine.AutoSize = true;
            this.lblServiceMachine.Location = new System.Drawing.Point(57, 219);
            this.lblServiceMachine.Name = "lblServiceMachine";
            this.lblServiceMachine.Size = new System.Drawing.Size(82, 12);
            this.lblServiceMachine.TabIndex = 7;
            this.lblServiceMachine.Text = "Service Machine";
            // 
            // lblExposedName
            // 
            this.lblExposedName.AutoSize = true;
            this.lblExposedName.Location = new System.Drawing.Point(59, 247);
            this.lblExposedName.Name = "lblExposedName";
            this.lblExposedName.Size = new System.Drawing.Size(75, 12);
            this.lblExposedName.TabIndex = 8;
            this.lblExposedName.Text = "Exposed Name";
            // 
            // lblExposedPath
            // 
            this.lblExposedPath.AutoSize = true;
            this.lblExposedPath.Location = new System.Drawing.Point(59, 281);
            this.lblExposedPath.Name = "lblExposedPath";
            this.lblExposedPath.Size = new System.Drawing.Size(68, 12);
            this.lblExposedPath.TabIndex = 9;
            this.lblExposedPath.Text = "Exposed Path";
            // 
            // lblSnapshotAttributes
            // 
            this.lblSnapshotAttributes.AutoSize = true;
            this.lblSnapshotAttributes.Location = new System.Drawing.Point(59, 340);
            this.lblSnapshotAttributes.Name = "lblSnapshotAttributes";
            this.lblSnapshotAttributes.Size = new System.Drawing.Size(95, 12);
            this.lblSnapshotAttributes.TabIndex = 10;
            this.lblSnapshotAttributes.Text = "Snapshot Attributes";
            // 
            // lblCreationTime
            // 
            this.lblCreationTime.AutoSize = true;
            this.lblCreationTime.Location = new System.Drawing.Point(59, 312);
            this.lblCreationTime.Name = "lblCreationTime";
            this.lblCreationTime.Size = new System.Drawing.Size(72, 12);
            this.lblCreationTime.TabIndex = 11;
            this.lblCreationTime.Text = "Creation Time";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(281, 428);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 12;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tbSnapshotSetId
            // 
            this.tbSnapshotSetId.Location = new System.Drawing.Point(215, 53);
            this.tbSnapshotSetId.Name = "tbSnapshotSetId";
            this.tbSnapshotSetId.ReadOnly = true;
            this.tbSnapshotSetId.Size = new System.Drawing.Size(254, 22);
            this.tbSnapshotSetId.TabIndex = 13;
            this.tbSnapshotSetId.TabStop = false;
            // 
            // tbSnapshotsCount
            // 
            this.tbSnapshotsCount.Location = new System.Drawing.Point(215, 87);
            this.tbSnapshotsCount.Name = "tbSnapshotsCount";
            this.tbSnapshotsCount.ReadOnly = true;
            this.tbSnapshotsCount.Size = new System.Drawing.Size(84, 22);
            this.tbSnapshotsCount.TabIndex = 14;
            this.tbSnapshotsCount.TabStop = false;
            // 
            // tbSnapshotDeviceObject
            // 
            this.tbSnapshotDeviceObject.Location = new System.Drawing.Point(215, 118);
            this.tbSnapshotDeviceObject.Name = "tbSnapshotDeviceObject";
            this.tbSnapshotDeviceObject.ReadOnly = true;
            this.tbSnapshotDeviceObject.Size = new System.Drawing.Size(344, 22);
            this.tbSnapshotDeviceObject.TabIndex = 15;
            this.tbSnapshotDeviceObject.TabStop = false;
            // 
            // tbOriginalVolumeName
            // 
            this.tbOriginalVolumeName.Location = new System.Drawing.Point(215, 152);
            this.tbOriginalVolumeName.Name = "tbOriginalVolumeName";
            this.tbOriginalVolumeName.ReadOnly = true;
            this.tbOriginalVolumeName.Size = new System.Drawing.Size(344, 22);
            this.tbOriginalVolumeName.TabIndex = 16;
            this.tbOriginalVolumeName.TabStop = false;
            // 
            // tbOriginatingMachine
            // 
            this.tbOriginatingMachine.Location = new System.Drawing.Point(215, 186);
            this.tbOriginatingMachine.Name = "tbOriginatingMachine";
            this.tbOriginatingMachine.ReadOnly = true;
            this.tbOriginatingMachine.Size = new System.Drawing.Size(254, 22);
            this.tbOriginatingMachine.TabIndex = 17;
            this.tbOriginatingMachine.TabStop = false;
            // 
            // tbServiceMachine
            // 
            this.tbServiceMachine.Location = new System.Drawing.Point(215, 216);
            this.tbServiceMachine.Name = "tbServiceMachine";
            this.tbServiceMachine.ReadOnly = true;
            this.tbServiceMachine.Size = new System.Drawing.Size(254, 22);
            this.tbServiceMachine.TabIndex = 18;
            this.tbServiceMachine.TabStop = false;
            // 
            // tbExposedName
            // 
            this.tbExposedName.Location = new System.Drawing.Point(215, 244);
            this.tbExposedName.Name = "tbExposedName";
            this.tbExposedName.ReadOnly = true;
            this.tbExposedName.Size = new System.Drawing.Size(84, 22);
            this.tbExposedName.TabIndex = 19;
            this.tbExposedName.TabStop = false;
            // 
            // tbExposedPath
            // 
            this.tbExposedPath.Location = new System.Drawing.Point(215, 278);
            this.tbExposedPath.Name = "tbExposedPath";
            this.tbExposedPath.ReadOnly = true;
            this.tbExposedPath.Size = new System.Drawing.Size(344, 22);
            this.tbExposedPath.TabIndex = 20;
            this.tbExposedPath.TabStop = false;
            // 
            // tbSnapshotAttributes
            // 
            this.tbSnapshotAttributes.Location = new System.Drawing.Point(215, 337);
            this.tbSnapshotAttributes.Multiline = true;
            this.tbSnapshotAttributes.Name = "tbSnapshotAttributes";
            this.tbSnapshotAttributes.ReadOnly = true;
            this.tbSnapshotAttributes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbSnapshotAttributes.Size = new System.Drawing.Size(254, 59);
            this.tbSnapshotAttributes.TabIndex = 21;
            this.tbSnapshotAttributes.TabStop = false;
            // 
            // tbCreationTime
            // 
            this.tbCreationTime.Location = new System.Drawing.Point(215, 309);
            this.tbCreationTime.Name = "tbCreationTime";
            this.tbCreationTime.ReadOnly = true;
            this.tbCreationTime.Size = new System.Drawing.Size(254, 22);
            this.tbCreationTime.TabIndex = 22;
            this.tbCreationTime.TabStop = false;
            // 
            // DetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 468);
            this.Controls.Add(this.tbCreationTime);
            this.Controls.Add(this.tbSnapshotAttributes);
            this.Controls.Add(this.tbExposedPath);
            this.Controls.Add(this.tbExposedName);
            this.Controls.Add(this.tbServiceMachine);
            this.Controls.Add(this.tbOriginatingMachine);
            this.Controls.Add(this.tbOriginalVolumeName);
            this.Controls.Add(this.tbSnapshotDeviceObject);
            this.Controls.Add(this.tbSnapshotsCount);
            this.Controls.Add(this.tbSnapshotSetId);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblCreationTime);
            this.Controls.Add(this.lblSnapshotAttributes);
            this.Controls.Add(this.lblExposedPath);
            this.Controls.Add(this.lblExposedName);
            this.Controls.Add(this.lblServiceMachine);
            this.Controls.Add(this.lblOriginatingMachine);
            this.Controls.Add(this.lblOriginalVolumeName);
            this.Controls.Add(this.lblSnapshotDeviceObject);
            this.Controls.Add(this.lblSnapshotsCount);
            this.Controls.Add(this.lblSnapshotSetId);
            this.Controls.Add(this.tbSnapshotId);
            this.Controls.Add(this.lblSnapshotId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DetailForm";
            this.Text = "Details";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
