using System;
using System.IO;
using System.Windows.Forms;
using ListwarePlus.Checks;

namespace ListwarePlus
{
    public static class Program
    {
        /// <summary>
        /// The error log entry of the current check or run; MainForm starts a new one on each
        /// Check File and hands it to ErrorLogger when a run fails.
        /// </summary>
        public static ErrorLog errorLog = new ErrorLog();

        internal static MainForm mainWindow;

        [STAThread]
        static void Main()
        {
            // The relative paths of the program (Config\..., Unlogged\...) are taken from the
            // exe's folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Adds text to the main window's status box; safe to call from any thread.
        /// </summary>
        public static void AppendStatusText(string text, bool newLine)
        {
            mainWindow.onUiThread(() => mainWindow.statusTextBox.AppendText(text + (newLine ? "\r\n" : "")));
        }
    }
}
