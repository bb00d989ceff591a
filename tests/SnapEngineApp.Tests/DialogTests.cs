/*
 * Drives the set list and the About box from the main window, as a user would, and checks what
 * each one shows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SnapEngineApp.Tests
{
    public class DialogTests
    {
        [Fact]
        public void ListBySet_ShowsOnlyThatSetsSnapshots()
        {
            // Two sets a second apart: the first holds E: and F:, the second E: alone, so rows 0
            // and 1 of the main grid belong to the first set.
            using (var app = new App(new[] { "E:", "F:" }, new[] { "E:" }))
            {
                app.RightClick(0);
                app.Menu("listToolStripMenuItem");
                var list = app.Window(f => f is ListForm);
                app.Do(() => {
                    var rows = App.Field<DataGridView>(list, "dataGridView1").Rows.Cast<DataGridViewRow>();
                    Assert.Equal(new[] { app.Cell(0, "SnapshotId"), app.Cell(1, "SnapshotId") }, rows.Select(r => r.Cells["SnapshotId"].Value));
                    // The title carries the set guid in braces, the format that ToString("B")
                    // produces.
                    Assert.Contains(((Guid)app.Cell(0, "SnapshotSetId")).ToString("B"), list.Text);
                    list.Close();
                });
            }
        }

        [Fact]
        public void About_ShowsProductAndVersion()
        {
            using (var app = new App())
            {
                app.Click("btnAbout");
                var about = app.Window(f => f is AboutDialog);
                app.Do(() => {
                    Assert.Equal("SnapEngine", App.Field<Label>(about, "lblProductName").Text);
                    // Depends on the assembly's product name and version; changing either one
                    // breaks these asserts.
                    Assert.Equal("Version 1.0.0", App.Field<Label>(about, "lblVersion").Text);
                    App.Field<Button>(about, "btnOK").PerformClick();
                });
                // OK closes the box inside the Invoke, so the test waits for the window to be
                // hidden.
                app.WaitFor(() => !about.Visible);
            }
        }
    }
}
