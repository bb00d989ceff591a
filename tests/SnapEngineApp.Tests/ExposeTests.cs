/*
 * Checks exposing and unexposing a snapshot through the context menu, the expose dialog and the
 * details window. It also checks which of the two menu items a right-click enables. Each test
 * starts with one snapshot of E: in row 0.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace SnapEngineApp.Tests
{
    public class ExposeTests
    {
        /// <summary>
        /// Posted rather than invoked, because OK may raise a modal message box that would block an
        /// Invoke until someone answers it; the caller answers it.
        /// </summary>
        static Form ExposeRow0(App app, string drive)
        {
            app.RightClick(0);
            app.Menu("exposeToolStripMenuItem");
            var dialog = app.Window(f => f is AddDriveLetterForm);
            app.Post(() => {
                App.Field<ComboBox>(dialog, "cbDriveLetter").SelectedItem = drive;
                App.Field<Button>(dialog, "btnOK").PerformClick();
            });
            return dialog;
        }

        /// <summary>
        /// Returns the Enabled state of expose, then unexpose, as the right-click on row 0 sets
        /// them.
        /// </summary>
        static bool[] ExposeUnexposeOffered(App app)
        {
            app.RightClick(0);
            return app.On(() => new[] {
                app.Get<ToolStripMenuItem>("exposeToolStripMenuItem").Enabled,
                app.Get<ToolStripMenuItem>("unexposeToolStripMenuItem").Enabled });
        }

        [Fact]
        public void Expose_ShowsTheLetterInTheRowAndDetails()
        {
            using (var app = new App(new[] { "E:" }))
            {
                // A fresh snapshot offers expose only.
                Assert.Equal(new[] { true, false }, ExposeUnexposeOffered(app));
                ExposeRow0(app, "X:");
                // The grid picks up the letter without a Refresh click once the dialog succeeds.
                app.WaitFor(() => "X:".Equals(app.Grid.Rows[0].Cells["ExposedName"].Value));

                app.DoubleClick(0);
                var details = app.Window(f => f is DetailForm);
                app.Do(() => {
                    Assert.Contains("Exposed_Locally", App.Field<TextBox>(details, "tbSnapshotAttributes").Lines);
                    details.Close();
                });
                // Once exposed, the menu flips and offers unexpose only.
                Assert.Equal(new[] { false, true }, ExposeUnexposeOffered(app));
            }
        }

        [Fact]
        public void Expose_ToAVolumesLetter_ShowsTheErrorAndKeepsTheRow()
        {
            using (var app = new App(new[] { "E:" }))
            {
                var dialog = ExposeRow0(app, "E:");
                // E: belongs to a volume in the volumes file, so the engine refuses it and the
                // dialog shows the engine's message.
                Assert.Equal("The current drive letter is used.", app.Answer("OK"));
                app.Do(() => {
                    // A failed expose leaves the dialog open so the user can try another letter.
                    Assert.True(dialog.Visible);
                    App.Field<Button>(dialog, "btnCancel").PerformClick();
                });
                Assert.Equal("", app.Cell(0, "ExposedName"));
                // The attributes keep the value of a snapshot that was never exposed.
                Assert.Equal(0x1D, app.Cell(0, "SnapshotAttributes"));
            }
        }

        [Fact]
        public void Unexpose_EmptiesTheRowsExposedName()
        {
            using (var app = new App(new[] { "E:" }))
            {
                // This exposure happens outside the window, so only Refresh brings the letter into
                // the grid.
                SnapEngine.ExposeSnapshotEx(((Guid)app.Cell(0, "SnapshotId")).ToString("B"), "X:", false);
                app.Click("btnRefresh");
                app.WaitFor(() => "X:".Equals(app.Grid.Rows[0].Cells["ExposedName"].Value));

                app.RightClick(0);
                app.Menu("unexposeToolStripMenuItem");
                app.Answer("Yes");
                app.WaitFor(() => "".Equals(app.Grid.Rows[0].Cells["ExposedName"].Value));
                // Unexposing restores the same attribute value that the failed-expose test expects
                // of a never-exposed row.
                Assert.Equal(0x1D, app.Cell(0, "SnapshotAttributes"));
                Assert.Equal(new[] { true, false }, ExposeUnexposeOffered(app));
            }
        }
    }
}
