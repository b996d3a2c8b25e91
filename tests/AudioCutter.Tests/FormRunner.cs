using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AudioCutter.Tests
{
    /// <summary>
    /// Opens the main form as the program does, fills its boxes as a user would and clicks its
    /// buttons; any other form that opens meanwhile (the finish message box) is closed and counted.
    /// </summary>
    sealed class FormRunner : IDisposable
    {
        public readonly frmMain Form = new frmMain();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "AudioCutterTests", Guid.NewGuid().ToString("N"));
        public int ClosedDialogs;

        public FormRunner()
        {
            Directory.CreateDirectory(Dir);
            Form.Show();
        }

        public T Get<T>(string name) where T : Control => (T)Form.Controls[name];

        public void Type(string name, string text) => Get<TextBox>(name).Text = text;

        public void Click(string name)
        {
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var other in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
                    {
                        ClosedDialogs++;
                        other.Close();
                    }
                };
                timer.Start();
                Get<Button>(name).PerformClick();
            }
        }

        public string Sub(string name)
        {
            var path = Path.Combine(Dir, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
            Directory.Delete(Dir, true);
        }
    }
}
