using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ListwarePlus;
using ServiceStub;
using Xunit;

// The main window's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataTool.Tests
{
    /// <summary>
    /// Runs the program's parts from the test output folder (where Config\ is copied) against the
    /// stand-in on a loopback port of its own.
    /// </summary>
    static class Env
    {
        public const int Port = 18555;
        static StubServer stub;

        public static void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            if (stub == null)
            {
                stub = new StubServer(Port);
                stub.Start();
            }
        }

        public static string TempFile(string name, string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), "DataToolTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>A shown main window whose services point at the test port.</summary>
        public static MainForm Window()
        {
            Start();
            MainForm form = new MainForm();
            foreach (WSConfig settings in MainForm.wsConfigs.Values.Where(s => s.Endpoint != null))
            {
                settings.Endpoint = settings.Endpoint.Replace(":8555/", ":" + Port + "/");
            }
            form.Show();
            return form;
        }

        public static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Set(MainForm form, string file, string service, string license = "abc")
        {
            Get<ComboBox>(form, "serviceComboBox").SelectedItem = service;
            Get<TextBox>(form, "inputFileTextBox").Text = file;
            Get<TextBox>(form, "licenseTextBox").Text = license;
        }

        /// <summary>Clicks a button and pumps the window's messages until it is idle again.</summary>
        public static string Click(MainForm form, string button)
        {
            TextBox status = Get<TextBox>(form, "statusTextBox");
            status.Clear();
            Get<Button>(form, button).PerformClick();
            Until(() => Get<Button>(form, "runButton").Enabled);
            return status.Text;
        }

        public static void Until(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Answers the first modal dialog of type T that opens, on its own thread, once the dialog's
        /// message loop runs, as a user's click would be. Under Mono a dialog shows, and handles its
        /// pending messages, before its modal loop starts.
        /// </summary>
        public static void AnswerDialog<T>(Action<T> answer) where T : Form
        {
            new Thread(() =>
            {
                bool answered = false;
                Stopwatch watch = Stopwatch.StartNew();
                while (!answered && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(50);
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    dialog?.Invoke(new Action(() =>
                    {
                        if (Application.MessageLoop) { answered = true; answer(dialog); }
                    }));
                }
            }) { IsBackground = true }.Start();
        }
    }
}
