using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SnapEngineApp.Tests
{
    /// <summary>
    /// Shows Form1 on the one UI thread of the test run, over the stand-in engine with a volumes
    /// file of the test's own. The test acts on it as a user would, through Invoke. Mono's
    /// WindowsFormsSynchronizationContext posts every await's continuation to the thread that
    /// first used it, so all windows of the run share that thread.
    /// </summary>
    sealed class App : IDisposable
    {
        public const string E = @"\\?\Volume{11111111-2222-3333-4444-555555555555}\";
        public const string F = @"\\?\Volume{66666666-7777-8888-9999-aaaaaaaaaaaa}\";

        static readonly SynchronizationContext ui = StartUiThread();

        public Form1 Form;
        /// <summary>Whether the grid's list changed on another thread than the grid's.</summary>
        public bool GridChangedOffUiThread;

        static SynchronizationContext StartUiThread()
        {
            SynchronizationContext context = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() => {
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            return context;
        }

        /// <summary>Empties the engine, then lets the test create what it should hold at start.</summary>
        public App(params string[][] setsBeforeStart)
        {
            var volumes = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "volumes.txt");
            File.WriteAllText(volumes, "E: " + E + " DLN-S480 wwn-e\nF: " + F + " DLN-S960 wwn-f\n" +
                @"G: \\?\Volume{bbbbbbbb-cccc-dddd-eeee-ffffffffffff}\ DLN-R240 wwn-g ro" + "\n");
            Environment.SetEnvironmentVariable("SNAPENGINE_VOLUMES", volumes);
            SnapEngine.DeleteAllSnapshots();
            for (int i = 0; i < setsBeforeStart.Length; ++i) {
                // Creation times are whole seconds: each set is a second older than the next.
                if (i > 0)
                    Thread.Sleep(1100);
                CreateSet(setsBeforeStart[i]);
            }

            ui.Send(_ => {
                Form = new Form1();
                // Notes whether the list that the grid shows changes on another thread than the grid's.
                var uiThread = Thread.CurrentThread;
                Form.ShadowCopy.ListChanged += (s, e) => GridChangedOffUiThread |= Thread.CurrentThread != uiThread;
                // The window exists before Form1_Load runs, as under Application.Run; else Mono
                // runs the Invokes of a worker started there on the worker itself.
                var handle = Form.Handle;
                Form.Show();
            }, null);
            WaitFor(() => Status == "Ready");
        }

        /// <summary>A set made outside this window, as another tool would.</summary>
        public static void CreateSet(params string[] drives)
        {
            IntPtr pSE = SnapEngine.NewSnapEngine();
            int ret = SnapEngine.CreateSnapshotSet(pSE, drives, drives.Length);
            SnapEngine.DeleteSnapEngine(pSE);
            if (ret != 0)
                throw new InvalidOperationException("CreateSnapshotSet: " + ret);
        }

        public T Get<T>(string field) => Field<T>(Form, field);

        public static T Field<T>(object form, string field) =>
            (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        public DataGridView Grid => Get<DataGridView>("dataGridView1");
        public string Status => On(() => Get<ToolStripStatusLabel>("statusStripStatus").Text);
        public string Count => On(() => Get<ToolStripStatusLabel>("statusStripSnapshotCnt").Text);

        public T On<T>(Func<T> f) => (T)Form.Invoke(f);
        public void Do(Action a) => Form.Invoke(a);

        /// <summary>For a click that opens a modal window: it runs while the test goes on.</summary>
        public void Post(Action a) => Form.BeginInvoke(a);

        public void Click(string field) => Post(() => Get<Button>(field).PerformClick());
        public void Menu(string field) => Post(() => Get<ToolStripMenuItem>(field).PerformClick());

        public void WaitFor(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!On(condition)) {
                if (DateTime.Now > end)
                    throw new TimeoutException("condition not met; status: " + Status);
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits for the window that match picks among the open forms.</summary>
        public Form Window(Func<Form, bool> match)
        {
            Form found = null;
            WaitFor(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f))) != null);
            return found;
        }

        /// <summary>Answers the message box that shows up with the given button; returns its text.</summary>
        public string Answer(string button)
        {
            var box = Window(f => f.GetType().Name == "MessageBoxForm");
            return On(() => {
                box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                // Mono's MessageBox keeps its text in this field.
                return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            });
        }

        /// <summary>A right-click on a row, as the grid's MouseClick handler receives it.</summary>
        public void RightClick(int row)
        {
            Do(() => {
                var cell = Grid.GetCellDisplayRectangle(1, row, true);
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0) });
                Get<ContextMenuStrip>("contextMenuStrip1").Close();
            });
        }

        /// <summary>A double-click on a row, as the grid's CellDoubleClick handler receives it.</summary>
        public void DoubleClick(int row) =>
            Post(() => typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Grid, new object[] { new DataGridViewCellEventArgs(1, row) }));

        public object Cell(int row, string column) => On(() => Grid.Rows[row].Cells[column].Value);
        public int Rows => On(() => Grid.RowCount);

        public void Dispose()
        {
            Do(() => Form.Close());
        }
    }
}
