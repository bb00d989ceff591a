using System;
using System.Windows.Forms;

namespace SnapEngineApp
{
    static class Program
    {
        /// <summary>
        /// The engine initializes COM on the calling thread, so the UI thread is single-threaded.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
