/*
 * Shows, read-only, the snapshots of one snapshot set whose guid the caller passes. On Load it
 * creates an engine of its own, queries the set and copies each enumerated SNAPSHOT_PROP into a
 * Snapshot row. It frees the engine before touching the grid. The grid is bound only when the
 * query succeeded; otherwise the engine's message for the code is shown and the grid stays empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SnapEngineApp
{
    /// <summary>
    /// Lists the snapshots of one snapshot set, queried through an engine instance of its own.
    /// </summary>
    public class ListForm : Form
    {
        private string snapshotSetGuid;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGridView1;

        public ListForm(string snapshotSetGuid)
        {
            InitializeComponent();
            this.snapshotSetGuid = snapshotSetGuid;
            // The guid appears in the title exactly as passed in; a test looks for it there in
            // braced form.
            this.Text = "Snapshot set " + snapshotSetGuid;
        }

        private void ListForm_Load(object sender, EventArgs e)
        {
            var snapshots = new BindingList<Snapshot>();
            IntPtr pSE = SnapEngine.NewSnapEngine();

            int ret = SnapEngine.QuerySnapshotSet(pSE, snapshotSetGuid);
            if (ret == 0)
            {
                SNAPSHOT_PROP prop = new SNAPSHOT_PROP();
                // Enumeration ends at the first nonzero return; prop is reused each round, so
                // every field is copied into a new row before the next call.
                while (SnapEngine.EnumNextShadow(pSE, ref prop) == 0)
                {
                    snapshots.Add(new Snapshot
                    {
                        SnapshotId = prop.snapshotId,
                        SnapshotSetId = prop.snapshotSetId,
                        SnapshotsCount = prop.lSnapshotsCount,
                        SnapshotDeviceObject = prop.wszSnapshotDeviceObject,
                        OriginalVolumeName = prop.wszOriginalVolumeName,
                        OriginatingMachine = prop.wszOriginatingMachine,
                        ServiceMachine = prop.wszServiceMachine,
                        ExposedName = prop.wszExposedName,
                        ExposedPath = prop.wszExposedPath,
                        SnapshotAttributes = prop.lSnapshotAttributes,
                        CreationTimestamp = prop.tsCreationTimestamp
                    });
                }
            }
            // Freed on both paths, and before any message box, so a failed query does not keep the
            // engine alive while the box is open.
            SnapEngine.DeleteSnapEngine(pSE);

            // ret still holds the query result, not an enumeration code, so a set that enumerates
            // nothing shows an empty grid rather than an error.
            if (ret == 0)
                this.dataGridView1.DataSource = snapshots;
            else
                MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "List Snapshot Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(760, 300);
            this.dataGridView1.TabIndex = 0;
            // 
            // ListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 300);
            this.Controls.Add(this.dataGridView1);
            this.Name = "ListForm";
            this.Load += new System.EventHandler(this.ListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
