/*
 * Lists volume shadow copies through the native SnapEngine wrapper and lets the user create,
 * delete, expose and unexpose them. The constructor creates one native engine handle, pSE, which
 * the query and enumeration calls use and which is released when the form closes; creating a
 * snapshot set uses its own short-lived handle instead. Slow native calls run on Task.Run, and
 * their results come back to the UI thread through Invoke or await before any control is touched.
 * StartProgress and StopProgress wrap most of these operations. The right-click handler selects a
 * row, and the context-menu handlers then read that row through SelectedRows[0].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SnapEngineApp {
    public partial class Form1 : Form {
        /// <summary>
        /// Handle returned by NewSnapEngine, kept for the form's lifetime. It stays IntPtr.Zero if
        /// creation throws, and FormClosed checks for that before freeing it. A query call on this
        /// handle loads results that the following EnumNextShadow loop walks, so each query must
        /// come before its enumeration on the same handle.
        /// </summary>
        IntPtr pSE;
        /// <summary>
        /// The grid's data source. Refresh and delete-all replace it with a new list and rebind the
        /// grid, while load, create and the delete handlers add or remove items in place, which
        /// changes the grid's rows through the binding.
        /// </summary>
        public BindingList<Snapshot> ShadowCopy { get; set; }

        public Form1()
        {
            InitializeComponent();

            try { 
                // If the native call throws, for example because the library cannot be loaded, the
                // error text is shown and pSE keeps its default zero value.
                pSE = SnapEngine.NewSnapEngine();
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close(); 
            }

            ShadowCopy = new BindingList<Snapshot>();
            // Binding with AutoGenerateColumns makes one column per public Snapshot property,
            // named after that property. This is why cells are looked up elsewhere by names such
            // as "SnapshotId" or "CreationTimestamp".
            dataGridView1.AutoGenerateColumns = true;
            dataGridView1.DataSource = ShadowCopy; 

            // These columns are hidden but stay bound, so their cells can still be read and
            // written; the expose handlers write ExposedPath.
            if (dataGridView1.Columns.Contains("ServiceMachine")) {
                dataGridView1.Columns["ServiceMachine"].Visible = false;
            }

            if (dataGridView1.Columns.Contains("ExposedPath")) {
                dataGridView1.Columns["ExposedPath"].Visible = false;
            }
        }

        /// <summary>
        /// Fills the volume list synchronously, then queries existing snapshots on a worker thread
        /// and appends them to the bound list on the UI thread.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e) {
            // Get the DALNEFEN volume list
            var snapVol = new DALNEFEN_VOLUME_PROP[10];

            try {
                // The native side is given the array's capacity of 10 through the count argument
                // and returns how many entries it filled, so at most 10 volumes can be listed. A
                // zero or negative result is treated as none found.
                int count = SnapEngine.ListDalnefenVolumes(snapVol, snapVol.Length);
                if (count <= 0) {
                    btnCreate.Enabled = false;
                    MessageBox.Show("No Dalnefen volumes found.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else {
                    for (int i = 0; i < count; ++i) {
                        // Volumes with bit 0x01 of flags set are not offered. Each item's text
                        // starts with the drive and a space, and btnCreate_Click relies on that to
                        // get the drive back by splitting at the first space.
                        if ((snapVol[i].flags & 0x01) == 0) {
                            chklbVolume.Items.Add(String.Format(
                                snapVol[i].szDrive + " (" + snapVol[i].szModel + ", " + snapVol[i].szWWN + ")"));
                        }
                    }

                    // If every returned volume was skipped, Create is disabled. The wording is
                    // chosen by count, so a count of 3 gives "3 Dalnefen volumes are read-only".
                    if (chklbVolume.Items.Count == 0) {
                        btnCreate.Enabled = false;
                        if (count == 1) {
                            MessageBox.Show("1 Dalnefen volume is read-only", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else {
                            MessageBox.Show(String.Format("{0} Dalnefen volumes are read-only", count), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }                            
                    }
                }
            }
            catch (Exception ex) {
                // An exception from the volume listing is only reported; loading still goes on to
                // query snapshots.
                MessageBox.Show(ex.ToString(), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);                
            }           

            chklbVolume.CheckOnClick = true;

            statusStripSysname.Text = System.Environment.MachineName;

            // Get the list of volume shadow copies
            bool createEnabled = btnCreate.Enabled;
            StartProgress();
            Task.Run(() => {
                // Results go into a local list rather than ShadowCopy, so the bound list changes
                // only inside the Invoke on the UI thread.
                var snapshots = new List<Snapshot>();
                int ret = SnapEngine.QueryAllShadowCopies(pSE);
                if (ret == 0) {
                    SNAPSHOT_PROP prop = new SNAPSHOT_PROP();
                    // Reads one snapshot per call while the result is 0 and stops at the first
                    // non-zero result.
                    while (SnapEngine.EnumNextShadow(pSE, ref prop) == 0) {
                        snapshots.Add(new Snapshot {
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

                // Invoke the main ui thread..
                this.Invoke(new Action(() => {
                    StopProgress();
                    btnCreate.Enabled = createEnabled;
                    if (ret == 0) {
                        // Appends to the existing list rather than replacing it.
                        snapshots.ForEach(ShadowCopy.Add);
                        dataGridView1.DataSource = ShadowCopy;
                        UpdateStatusStrip(true, "Ready");
                    }
                    else {
                        // If the initial query fails, the mapped message is shown and the form is
                        // closed.
                        MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Close();
                    }
                }));
            });
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e) {
            // Frees the shared handle only if the constructor obtained one.
            if (pSE != IntPtr.Zero) SnapEngine.DeleteSnapEngine(pSE);
        }

        /// <summary>
        /// Disables Create, Refresh and the context menu and shows a marquee bar while a background
        /// operation runs; pair each call with StopProgress.
        /// </summary>
        private void StartProgress() {
            btnCreate.Enabled = false;
            btnRefresh.Enabled = false;
            contextMenuStrip1.Enabled = false;
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ToolStripProgressBar' is unsupported on: 'ios', 'maccatalyst', 'tvos'
            statusStripProgressBar.Visible = true;
            statusStripProgressBar.Style = ProgressBarStyle.Marquee;
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ToolStripProgressBar' is unsupported on: 'ios', 'maccatalyst', 'tvos'
        }

        /// <summary>
        /// Hides the bar and re-enables all three controls, Create included, whatever its state was
        /// before StartProgress. A caller that must keep Create disabled has to set it again
        /// afterwards.
        /// </summary>
        private void StopProgress() {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ToolStripProgressBar' is unsupported on: 'ios', 'maccatalyst', 'tvos'
            statusStripProgressBar.Style = ProgressBarStyle.Blocks;
            statusStripProgressBar.Visible = false;
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ToolStripProgressBar' is unsupported on: 'ios', 'maccatalyst', 'tvos'
            btnCreate.Enabled = true;
            btnRefresh.Enabled = true;
            contextMenuStrip1.Enabled = true;
        }

        private void UpdateStatusStrip(bool updateSnapshotStatus, String status) {
            if (updateSnapshotStatus) {
                // The count is the grid's RowCount. Because AllowUserToAddRows is false, no empty
                // new-row placeholder is included, so this equals the number of bound snapshots.
                statusStripSnapshotCnt.Text = String.Format("Snapshot count: {0}", dataGridView1.RowCount);
            }
            // Passing null updates only the count and leaves the status text unchanged.
            if (status != null) {
                statusStripStatus.Text = status;
            }
        }

        /// <summary>
        /// Loads the set given in snapshotSetGuid on the shared handle, then walks it on a worker
        /// thread looking for snapshotId. Callers pass the set in "B" form with braces, and the id
        /// in the default Guid string form, which is the same form that prop.snapshotId.ToString()
        /// produces. The comparison ignores case. The callback runs on the worker thread, so
        /// callers must Invoke before touching controls, and it is not called at all when nothing
        /// matches.
        /// </summary>
        private void QuerySnapshot(String snapshotSetGuid, String snapshotId, Action<Snapshot> callback) {
            Task.Run(() => {
                if (SnapEngine.QuerySnapshotSet(pSE, snapshotSetGuid) == 0) {
                    SNAPSHOT_PROP prop = new SNAPSHOT_PROP();
                    while (SnapEngine.EnumNextShadow(pSE, ref prop) == 0) {
                        if (prop.snapshotId.ToString().Equals(snapshotId, StringComparison.OrdinalIgnoreCase)) {
                            Snapshot snapshot = new Snapshot {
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
                            };
                            // Stops at the first match, so the remaining entries of the set are
                            // not enumerated.
                            callback?.Invoke(snapshot);
                            break;
                        }
                    }
                }
            });
        }

        // Create volume snapshot/shadow copy
        private void btnCreate_Click(object sender, EventArgs e) {
            List<String> driveList = new List<String>();
            foreach (var item in chklbVolume.CheckedItems) {
                // Recovers the drive from text such as "E: (model, wwn)" by keeping the part
                // before the first space, which gives "E:".
                driveList.Add(item.ToString().Split(' ')[0]);
            }
            var drives = driveList.ToArray();

            if (drives.Length == 0) {
                MessageBox.Show("No volumes are selected.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            String strbox = null;
            String strbar = null;
            // Only the wording differs: the plural form lists the drives in brackets, and the
            // singular form shows one drive.
            if (drives.Length > 1) {
                strbox = "Sure to create a snapshot set on volumes ['" + String.Join(", ", drives) + "'] ?";
                strbar = "Creating a snapshot set on volumes ['" + String.Join(", ", drives) + "'] ...";
            }
            else { // drives.Length == 1
                strbox = "Sure to create a snapshot set on volume '" + String.Join(", ", drives) + "' ?";
                strbar = "Creating a snapshot set on volume '" + String.Join(", ", drives) + "' ...";
            }

            if (MessageBox.Show(strbox, "Create Snapshot", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                btnCreate.Enabled = false;
                StartProgress();
                UpdateStatusStrip(false, strbar);

                // Uses a separate engine instance, pNewSE, rather than pSE. After a successful
                // CreateSnapshotSet it enumerates that instance directly, without a separate query
                // call, and appends the results.
                Task.Run(() => {
                    IntPtr pNewSE = SnapEngine.NewSnapEngine();

                    SNAPSHOT_PROP prop = new SNAPSHOT_PROP();
                    var created = new List<Snapshot>();

                    // drives.Length is passed as the count, which matches the requirement stated
                    // on CreateSnapshotSet.
                    int ret = SnapEngine.CreateSnapshotSet(pNewSE, drives, drives.Length);
                    if (ret == 0) { // CreateSnapshotSet() succeed
                        while (SnapEngine.EnumNextShadow(pNewSE, ref prop) == 0) {
                            created.Add(new Snapshot {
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

                    // Invoke the main ui thread..
                    this.Invoke(new Action(() => {
                        // The temporary instance is freed on the UI thread after enumeration has
                        // finished, whether creation succeeded or failed.
                        SnapEngine.DeleteSnapEngine(pNewSE);

                        btnCreate.Enabled = true;
                        StopProgress();

                        if (ret == 0) {
                            // New snapshots are appended to the current list without re-reading
                            // the existing ones.
                            created.ForEach(ShadowCopy.Add);
                            dataGridView1.DataSource = ShadowCopy;
                            UpdateStatusStrip(true, "Ready");
                        }
                        else {
                            MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "Create Snapshot Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }                        
                    }));
                });
            }
        }

        // Refresh the snapshot list
        private void btnRefresh_Click(object sender, EventArgs e) {
            StartProgress();
            UpdateStatusStrip(false, "Refreshing ...");

            Task.Run(() => {
                // The new list is filled on the worker thread, and the grid keeps showing the old
                // list until DataSource is reassigned inside the Invoke.
                ShadowCopy = new BindingList<Snapshot>(); // Reinitialize ...
                int ret = SnapEngine.QueryAllShadowCopies(pSE);
                if (ret == 0) {
                    SNAPSHOT_PROP prop = new SNAPSHOT_PROP();
                    while (SnapEngine.EnumNextShadow(pSE, ref prop) == 0) {
                        ShadowCopy.Add(new Snapshot {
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

                // Invoke the main ui thread..
                this.Invoke(new Action(() => {
                    StopProgress();

                    if (ret == 0) {
                        dataGridView1.DataSource = ShadowCopy;
                        UpdateStatusStrip(true, "Ready");

                        // A successful query that returns nothing is reported separately from a
                        // query error.
                        if (ShadowCopy.Count == 0) {
                            MessageBox.Show("There are no snapshots exists", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else {
                        MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "List Snapshot Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }));
            });
        }

        private void btnAbout_Click(object sender, EventArgs e) {
            AboutDialog dlgAbout = new AboutDialog {
                Owner = this,
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedSingle
            };
            dlgAbout.ShowDialog();
        }

        /// <summary>
        /// Reacts only to right clicks on data rows; HitTest gives a negative RowIndex for headers
        /// and empty space. The row is selected and made current so that SelectedRows[0] in the
        /// menu handlers refers to it.
        /// </summary>
        private void dataGridView1_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                var hitTestInfo = dataGridView1.HitTest(e.X, e.Y);
                int rowIndex = hitTestInfo.RowIndex;

                if (rowIndex >= 0) { // if right click is on valid row
                    dataGridView1.ClearSelection();
                    dataGridView1.Rows[rowIndex].Selected = true;
                    dataGridView1.CurrentCell = dataGridView1.Rows[rowIndex].Cells[0];

                    var strExposedName = dataGridView1.Rows[rowIndex].Cells["ExposedName"].Value.ToString();
                    // An empty ExposedName means the snapshot is not exposed, so only Expose is
                    // enabled; otherwise only Unexpose is enabled.
                    if (strExposedName.Length == 0) {
                        exposeToolStripMenuItem.Enabled = true;
                        unexposeToolStripMenuItem.Enabled = false;
                    }
                    else {
                        exposeToolStripMenuItem.Enabled = false;
                        unexposeToolStripMenuItem.Enabled = true;
                    }
                    contextMenuStrip1.Show(dataGridView1, new Point(e.X, e.Y));
                }
            }
        }

        private void listToolStripMenuItem_Click(object sender, EventArgs e) {
            var selectedRow = dataGridView1.SelectedRows[0];
            // Formats the set GUID in "B" form, with braces, before passing it to ListForm.
            var strListGuid = ((Guid)selectedRow.Cells["SnapshotSetId"].Value).ToString("B");

            ListForm dlgList = new ListForm(strListGuid) {
                Owner = this,
                StartPosition = FormStartPosition.CenterParent,
            };
            dlgList.ShowDialog();
        }

        /// <summary>
        /// Runs one DeleteSnapshot call off the UI thread. The continuation after the await resumes
        /// on the UI thread, which is why it can update the status strip and show a message box. A
        /// failure is reported, and the result tells the caller whether to drop the row.
        /// </summary>
        async Task<bool> deleteDependentSnapshot(string deleteSnapshotGuid) {
            int ret = await Task.Run(() => SnapEngine.DeleteSnapshot(deleteSnapshotGuid));
            if (ret == 0) {
                UpdateStatusStrip(false, "Deleting dependent snapshot" + " with ID '" + deleteSnapshotGuid + "'" + " succeed.");
            }
            else {
                UpdateStatusStrip(false, "Deleting dependent snapshot" + " with ID '" + deleteSnapshotGuid + "'" + " failed.");
                MessageBox.Show("Deleting dependent snapshot" + " with ID '" + deleteSnapshotGuid + "'" + " failed.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return ret == 0;
        }

        // Delete snapshot by ID
        private async void deleteToolStripMenuItem1_Click(object sender, EventArgs e) { // Delete by Snapshot ID
            // The row is captured before any await and reused afterwards.
            var selectedRow = dataGridView1.SelectedRows[0];
            var strSnapshotId = selectedRow.Cells["SnapshotId"].Value.ToString();
            // strSnapshotId, in the default Guid form, is for display, while strGuid, in "B" form,
            // is what the native call receives.
            var strGuid = ((Guid)selectedRow.Cells["SnapshotId"].Value).ToString("B");

            if (MessageBox.Show(
                    "Sure to delete snapshot with ID '" + strSnapshotId + "' ?" +
                    "\n\nNote: This action will also delete its preceding snapshots.",
                    "Delete Snapshot", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                StartProgress();
                UpdateStatusStrip(false, "Deleting snapshot with ID '" + strSnapshotId + "' ...");

                int ret = await Task.Run(() => SnapEngine.DeleteSnapshot(strGuid));
                if (ret == 0) {
                    // Volume and timestamp are read before the removal, since the row is detached
                    // afterwards.
                    var origVolumeName = selectedRow.Cells["OriginalVolumeName"].Value.ToString();
                    var ts = (long)selectedRow.Cells["CreationTimestamp"].Value;
                    // Removing the bound Snapshot removes its grid row.
                    ShadowCopy.Remove((Snapshot)selectedRow.DataBoundItem);

                    // Finds the remaining rows on the same original volume with an older
                    // CreationTimestamp. For example, deleting the snapshot at timestamp 300 on a
                    // volume also targets that volume's rows at 100 and 200, but not a row at 400
                    // or rows on other volumes. ToArray takes a fixed copy so that removals inside
                    // the loop do not disturb the enumeration.
                    var pendingDeleteRows = dataGridView1.Rows.Cast<DataGridViewRow>()
                        .Where(r => r.Cells["OriginalVolumeName"].Value.ToString().Equals(origVolumeName) && (long)r.Cells["CreationTimestamp"].Value < ts)
                        .ToArray();

                    foreach (var rowToDelete in pendingDeleteRows) {
                        var strSnapshotIdDelete = rowToDelete.Cells["SnapshotId"].Value.ToString();
                        var strGuidDelete = ((Guid)rowToDelete.Cells["SnapshotId"].Value).ToString("B");
                        UpdateStatusStrip(false, "Deleting dependent snapshot" + " with ID '" + strSnapshotIdDelete + "'" + " ...");

                        // Each older snapshot is deleted and awaited in turn. A failed one keeps
                        // its row, and the loop moves on to the next.
                        if (await deleteDependentSnapshot(strGuidDelete))
                            ShadowCopy.Remove((Snapshot)rowToDelete.DataBoundItem);
                    }
                }
                else {
                    MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "Delete Snapshot Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Runs after both success and failure, restoring the controls and the count.
                StopProgress();
                UpdateStatusStrip(true, "Ready");
            }
        }

        // Delete snapshot by Set
        private async void deleteBySetToolStripMenuItem_Click(object sender, EventArgs e) { // Delete by Snapshot Set
            var selectedRow = dataGridView1.SelectedRows[0];
            var strSnapshotSetId = selectedRow.Cells["SnapshotSetId"].Value.ToString();
            var strSetGuid = ((Guid)selectedRow.Cells["SnapshotSetId"].Value).ToString("B");

            if (MessageBox.Show(
                    "Sure to delete snapshot set with set ID '" + strSnapshotSetId + "' ?" +
                    "\n\nNote: This action will also delete its preceding snapshots.",
                    "Delete SnapshotSet", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                StartProgress();
                UpdateStatusStrip(false, "Deleting snapshot set with set ID '" + strSnapshotSetId + "' ...");

                // The set GUID goes to the native call in "B" form, while rows are matched below
                // by the default string form.
                int ret = await Task.Run(() => SnapEngine.DeleteSnapshotSet(strSetGuid));
                if (ret == 0) {
                    // First removes every row of the set and records each one's volume and
                    // timestamp, so that the search for older snapshots below no longer sees the
                    // set's own rows.
                    var allRowToDelete = dataGridView1.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["SnapshotSetId"].Value.ToString().Equals(strSnapshotSetId)).ToArray();
                    List<(string, long)> removedSnapshots = new List<(string, long)>();

                    foreach (var rowToDelete in allRowToDelete) {
                        var origVolumeName = rowToDelete.Cells["OriginalVolumeName"].Value.ToString();
                        var ts = (long)rowToDelete.Cells["CreationTimestamp"].Value;
                        removedSnapshots.Add((origVolumeName, ts));

                        ShadowCopy.Remove((Snapshot)rowToDelete.DataBoundItem); // Remove current row from the datagrid
                    }

                    // For each removed member, older snapshots on the same volume are then
                    // deleted. The search runs on the current rows each time, so a row deleted for
                    // an earlier member is not found again. For example, a set on C: and D: at
                    // timestamp 500 clears older C: rows first, then older D: rows.
                    foreach (var (origVolumeName, ts) in removedSnapshots) {
                        var pendingDeleteRows = dataGridView1.Rows.Cast<DataGridViewRow>()
                            .Where(r => r.Cells["OriginalVolumeName"].Value.ToString().Equals(origVolumeName) && (long)r.Cells["CreationTimestamp"].Value < ts)
                            .ToArray();

                        foreach (var rowToDelete in pendingDeleteRows) {
                            var strSnapshotIdDelete = rowToDelete.Cells["SnapshotId"].Value.ToString();
                            var strGuidDelete = ((Guid)rowToDelete.Cells["SnapshotId"].Value).ToString("B");
                            UpdateStatusStrip(false, "Deleting dependent snapshot" + " with ID '" + strSnapshotIdDelete + "'" + " ...");

                            if (await deleteDependentSnapshot(strGuidDelete))
                                ShadowCopy.Remove((Snapshot)rowToDelete.DataBoundItem);
                        }
                    }
                }
                else {
                    MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "Delete SnapshotSet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                StopProgress();
                UpdateStatusStrip(true, "Ready");
            }
        }

        // Delete all snapshots
        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e) {
            // Deletes everything, then rebuilds the list from a fresh query on pSE. The result of
            // DeleteAllSnapshots is not checked, so ret and any error shown below come from that
            // query.
            if (MessageBox.Show("Sure to delete all snapshots ?", "Delete All Snapshots", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                StartProgress();
                UpdateStatusStrip(false, "Deleting all snapshots ...");

                Task.Run(() => {
                    SnapEngine.DeleteAllSnapshots();

                    // Reinitialize & Query all snapshots...
                    ShadowCopy = new BindingList<Snapshot>();
                    int ret = SnapEngine.QueryAllShadowCopies(pSE);
                    if (ret == 0) {
                        SNAPSHOT_PROP prop = new SNAPSHOT_PROP();
                        while (SnapEngine.EnumNextShadow(pSE, ref prop) == 0) {
                            ShadowCopy.Add(new Snapshot {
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

                    // Invoke the main ui thread..
                    this.Invoke(new Action(() => {
                        StopProgress();

                        if (ret == 0) {
                            dataGridView1.DataSource = ShadowCopy;
                            UpdateStatusStrip(true, "Ready");
                        }
                        else {
                            MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "Delete All Snapshot Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }                        
                    }));
                });
            }
        }

        // Expose snapshot
        private void exposeToolStripMenuItem_Click(object sender, EventArgs e) {
            // Reads the row's ids in the two string forms; the set GUID in "B" form is needed for
            // the follow-up query.
            var selectedRow = dataGridView1.SelectedRows[0];
            var strSnapshotId = selectedRow.Cells["SnapshotId"].Value.ToString();
            var strSnapshotGuid = ((Guid)selectedRow.Cells["SnapshotId"].Value).ToString("B");
            var strSnapshotSetGuid = ((Guid)selectedRow.Cells["SnapshotSetId"].Value).ToString("B");

            // The dialog receives the row and the snapshot GUID in "B" form. Only an OK result
            // triggers a re-query, which copies the new exposure fields into the row's cells.
            AddDriveLetterForm dlgAddDriveLetter = new AddDriveLetterForm(selectedRow, strSnapshotGuid) {
                Owner = this,
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedSingle
            };

            if (dlgAddDriveLetter.ShowDialog() == DialogResult.OK) {
                QuerySnapshot(strSnapshotSetGuid, strSnapshotId, snapshot => {
                    if (snapshot != null) {
                        // The QuerySnapshot callback runs on a worker thread, so the cell updates
                        // are marshalled to the UI thread.
                        this.Invoke(new Action(() => {                            
                            selectedRow.Cells["ExposedName"].Value = snapshot.ExposedName;
                            selectedRow.Cells["ExposedPath"].Value = snapshot.ExposedPath;
                            selectedRow.Cells["SnapshotAttributes"].Value = snapshot.SnapshotAttributes;
                        }));
                    }
                });
            }
        }

        // Unexpose snapshot
        private void unexposeToolStripMenuItem_Click(object sender, EventArgs e) {
            var selectedRow = dataGridView1.SelectedRows[0];
            var strSnapshotId = selectedRow.Cells["SnapshotId"].Value.ToString();
            var strSnapshotGuid = ((Guid)selectedRow.Cells["SnapshotId"].Value).ToString("B");
            var strSnapshotSetGuid = ((Guid)selectedRow.Cells["SnapshotSetId"].Value).ToString("B");

            // The current ExposedName is used as the drive shown in the confirmation text.
            var strDriveLetter = selectedRow.Cells["ExposedName"].Value.ToString();

            if (MessageBox.Show(
                    "Sure to unexpose snapshot with ID '" + strSnapshotId + "' from drive '" + strDriveLetter + "' ?",
                    "Unexpose", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                Task.Run(() => {
                    // Runs on a worker thread. On success, QuerySnapshot starts a second task to
                    // refresh the row, and the error message is shown only for a non-zero result.
                    int ret = SnapEngine.UnexposeSnapshot(strSnapshotGuid);
                    if (ret == 0) {
                        QuerySnapshot(strSnapshotSetGuid, strSnapshotId, snapshot => {
                            if (snapshot != null) {
                                this.Invoke(new Action(() => {
                                    selectedRow.Cells["ExposedName"].Value = snapshot.ExposedName;
                                    selectedRow.Cells["ExposedPath"].Value = snapshot.ExposedPath;
                                    selectedRow.Cells["SnapshotAttributes"].Value = snapshot.SnapshotAttributes;
                                }));
                            }
                        });
                    }

                    // Invoke the main ui thread..
                    this.Invoke(new Action(() => {
                        if (ret != 0) {
                            MessageBox.Show(SnapEngine.GetSnapErrorMessage(ret), "Unexpose Snapshot Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }                        
                    }));
                });
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // A negative RowIndex means the header was double-clicked, so no detail dialog opens.
            if (e.RowIndex >= 0) {
                DetailForm dlgDetail = new DetailForm(dataGridView1.Rows[e.RowIndex]) {
                    Owner = this,
                    StartPosition = FormStartPosition.CenterParent,
                    FormBorderStyle = FormBorderStyle.FixedSingle
                };
                dlgDetail.ShowDialog();
            }
        }
    }
}
