/*
 * Drives the main window through App, covering start-up contents, creating, refreshing and
 * deleting snapshots, and the details window. Each test builds its sets before the window opens, a
 * second apart. The grid then lists them in creation order, so the oldest set comes first. Tests
 * wait on the status or count label, because the window updates the grid after the click has
 * returned.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SnapEngineApp.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void Start_ListsWritableVolumesMachineAndSnapshots()
        {
            using (var app = new App(new[] { "E:", "F:" }))
            {
                // G: is left out because its line in the volumes file ends in ro. Each item shows
                // the letter, then the next two fields of its line in parentheses.
                var volumes = app.On(() => app.Get<CheckedListBox>("chklbVolume").Items.Cast<object>().Select(i => i.ToString()).ToArray());
                Assert.Equal(new[] { "E: (DLN-S480, wwn-e)", "F: (DLN-S960, wwn-f)" }, volumes);
                Assert.Equal(Environment.MachineName, app.On(() => app.Get<ToolStripStatusLabel>("statusStripSysname").Text));
                Assert.Equal(2, app.Rows);
                Assert.Equal(App.E, app.Cell(0, "OriginalVolumeName"));
                Assert.Equal(App.F, app.Cell(1, "OriginalVolumeName"));
                // Every change to the grid's list must happen on the UI thread.
                Assert.False(app.GridChangedOffUiThread);
            }
        }

        [Fact]
        public void Create_MakesOneSetOfTheCheckedVolumes()
        {
            using (var app = new App())
            {
                app.Click("btnCreate");
                // With nothing checked, Create only warns and makes no set.
                Assert.Equal("No volumes are selected.", app.Answer("OK"));
                Assert.Equal(0, app.Rows);

                app.Do(() => {
                    app.Get<CheckedListBox>("chklbVolume").SetItemChecked(0, true);
                    app.Get<CheckedListBox>("chklbVolume").SetItemChecked(1, true);
                });
                app.Click("btnCreate");
                // Yes confirms the creation prompt.
                app.Answer("Yes");
                app.WaitFor(() => app.Count == "Snapshot count: 2");
                // Both checked volumes land in one set, whose count field is 2.
                Assert.Equal(app.Cell(0, "SnapshotSetId"), app.Cell(1, "SnapshotSetId"));
                Assert.Equal(2, app.Cell(0, "SnapshotsCount"));
                Assert.Equal(App.E, app.Cell(0, "OriginalVolumeName"));
                Assert.Equal(App.F, app.Cell(1, "OriginalVolumeName"));
                Assert.False(app.GridChangedOffUiThread);
            }
        }

        [Fact]
        public void Refresh_FollowsTheEngine()
        {
            using (var app = new App(new[] { "E:" }))
            {
                // This set is made outside the window, so the grid shows it only after Refresh.
                App.CreateSet("F:");
                app.Click("btnRefresh");
                app.WaitFor(() => app.Count == "Snapshot count: 2");
                Assert.Equal(App.F, app.Cell(1, "OriginalVolumeName"));

                SnapEngine.DeleteAllSnapshots();
                app.Click("btnRefresh");
                // With the engine empty, Refresh shows this message and then sets the count to 0.
                Assert.Equal("There are no snapshots exists", app.Answer("OK"));
                app.WaitFor(() => app.Count == "Snapshot count: 0");
            }
        }

        [Fact]
        public void DeleteById_AlsoDeletesOlderSnapshotsOfTheVolume()
        {
            // Rows are 0 E: and 1 F: of the older set, then 2 E: of the newer one.
            using (var app = new App(new[] { "E:", "F:" }, new[] { "E:" }))
            {
                // Deleting the newer E: also removes the older E:, leaving only F:; the Refresh
                // that follows confirms that the engine agrees with the grid.
                app.RightClick(2);
                app.Menu("deleteToolStripMenuItem1");
                app.Answer("Yes");
                app.WaitFor(() => app.Count == "Snapshot count: 1");
                Assert.Equal(App.F, app.Cell(0, "OriginalVolumeName"));
                app.Click("btnRefresh");
                app.WaitFor(() => app.Status == "Ready");
                Assert.Equal(1, app.Rows);

                // An id that the engine no longer holds.
                SnapEngine.DeleteSnapshot(((Guid)app.Cell(0, "SnapshotId")).ToString("B"));
                app.RightClick(0);
                app.Menu("deleteToolStripMenuItem1");
                app.Answer("Yes");
                // The engine's message for code 21 is shown, and the row stays in the grid.
                Assert.Equal(SnapEngine.GetSnapErrorMessage(21), app.Answer("OK"));
                Assert.Equal(1, app.Rows);
            }
        }

        [Fact]
        public void DeleteBySet_DeletesTheSetAndOlderSnapshotsOfItsVolumes()
        {
            // Three sets a second apart, {E:}, {E:, F:} and {F:}; row 1 is the middle set's E:.
            using (var app = new App(new[] { "E:" }, new[] { "E:", "F:" }, new[] { "F:" }))
            {
                app.RightClick(1);
                app.Menu("deleteBySetToolStripMenuItem");
                app.Answer("Yes");
                app.WaitFor(() => app.Count == "Snapshot count: 1");
                // The row that is left is the newest set's F:, which is newer than the deleted set
                // and so survives.
                var kept = app.Cell(0, "SnapshotId");
                app.Click("btnRefresh");
                app.WaitFor(() => app.Status == "Ready");
                Assert.Equal(1, app.Rows);
                Assert.Equal(kept, app.Cell(0, "SnapshotId"));
            }
        }

        [Fact]
        public void DeleteAll_EmptiesTheEngineAndTheGrid()
        {
            using (var app = new App(new[] { "E:", "F:" }, new[] { "E:" }))
            {
                // Delete all works from any row's menu and empties both the engine and the grid.
                app.RightClick(0);
                app.Menu("deleteAllToolStripMenuItem");
                app.Answer("Yes");
                app.WaitFor(() => app.Count == "Snapshot count: 0");
                Assert.Equal(0, app.Rows);
            }
        }

        [Fact]
        public void Details_ShowTheRowsSnapshot()
        {
            using (var app = new App(new[] { "E:" }))
            {
                app.DoubleClick(0);
                var details = app.Window(f => f is DetailForm);
                app.Do(() => {
                    Assert.Equal(app.Cell(0, "SnapshotId").ToString(), App.Field<TextBox>(details, "tbSnapshotId").Text);
                    Assert.Equal(App.E, App.Field<TextBox>(details, "tbOriginalVolumeName").Text);
                    // The attribute names of a fresh snapshot, one per line; empty lines are
                    // dropped before comparing.
                    Assert.Equal(new[] { "No_Auto_Release", "Persistent", "Client_accessible", "No_Writers" },
                        App.Field<TextBox>(details, "tbSnapshotAttributes").Lines.Where(l => l.Length > 0));
                    App.Field<Button>(details, "btnClose").PerformClick();
                });
            }
        }
    }
}
