/*
 * Test helpers: a temporary user data folder with lowercase picture folders, the main window
 * shown on it, the UI thread pumped while waiting, private members reached as the form itself
 * reaches them, and modal dialogs answered as a user would.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velravan.Wallpapers.Tests
{
    sealed class Desk : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public readonly string Root = Path.Combine(Path.GetTempPath(), "wr" + Guid.NewGuid().ToString("N"));
        public MainWindow Window;

        public Desk()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        }

        public string Data(string file)
        {
            return Path.Combine(Velravan.Utilities.SystemUtil.GetUserDataPath(), file);
        }

        /// <summary>Writes a picture of one colour under Root and returns its full path.</summary>
        public string Picture(string path, Color colour, int width = 40, int height = 30)
        {
            path = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(colour);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>Writes pictures into Root/pics, each named after its colour.</summary>
        public string[] Pictures(params string[] colours)
        {
            return colours.Select(c => Picture("pics/" + c + ".png", Color.FromName(c))).ToArray();
        }

        /// <summary>Catalogues the folders as the program does when they are added, before it starts.</summary>
        public void Catalogue(params string[] folders)
        {
            WallpaperFolderWatcher wpm = new WallpaperFolderWatcher();
            foreach (string folder in folders)
                wpm.AddFolder(Path.Combine(Root, folder));
            // The worker writes a root's row before it starts the root's watchers, so it is left
            // to finish before the watcher is disposed.
            Until(() => folders.All(f => wpm.GetFolders(Path.Combine(Root, f), false).Any(fi => fi.IsRoot)) && !Get<bool>("workerRunning", wpm));
            wpm.Dispose();
        }

        public MainWindow Start()
        {
            Window = new MainWindow();
            Window.Show();
            // The watcher's first run drops what vanished while the program was closed; the
            // tests change the disk only after it.
            Until(() => Get<bool>("startupScan", Wpm));
            Pump();
            return Window;
        }

        public WallpaperFolderWatcher Wpm { get { return Get<WallpaperFolderWatcher>("wpm"); } }
        public Settings Settings { get { return Window.settings; } }
        public TreeView Tree { get { return Get<TreeView>("treeView1"); } }

        public T Get<T>(string field, object from = null)
        {
            from = from ?? Window;
            return (T)from.GetType().GetField(field, Any).GetValue(from);
        }

        public object Call(string method, params object[] args)
        {
            return Window.GetType().GetMethod(method, Any).Invoke(Window, args);
        }

        public ToolStripMenuItem Item(string field)
        {
            return Get<ToolStripMenuItem>(field);
        }

        /// <summary>Sends WM_HOTKEY as Windows does for a registered key and modifiers.</summary>
        public void Hotkey(Keys key, int modifiers)
        {
            Message m = Message.Create(Window.Handle, 786, IntPtr.Zero, new IntPtr(((int)key << 16) | modifiers));
            Window.GetType().GetMethod("WndProc", Any).Invoke(Window, new object[] { m });
        }

        public static void Pump(int ms = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        /// <summary>Pumps the UI thread until the condition holds, failing after ten seconds.</summary>
        public static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition()) {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Pump(20);
            }
        }

        /// <summary>
        /// Answers the next open form of type T (a dialog or a message box) from the UI thread
        /// once it shows, as the user would, by running act on it.
        /// </summary>
        public static void Answer<T>(Action<T> act) where T : Form
        {
            Answer(f => f is T, f => act((T)f));
        }

        public static void Answer(Func<Form, bool> which, Action<Form> act)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(which);
                if (form == null)
                    return;
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        /// <summary>Answers the next message box with the button showing the given text.</summary>
        public static void AnswerBox(string button)
        {
            Answer(f => f.GetType().Name == "MessageBoxForm", box => Assert.True(Click(box, button)));
        }

        public static bool Click(Control form, string text)
        {
            foreach (Button b in form.Controls.OfType<Button>())
                if (b.Text == text) {
                    b.PerformClick();
                    return true;
                }
            return false;
        }

        public void Dispose()
        {
            if (Window != null && !Window.IsDisposed)
                Window.Close();
            try { Directory.Delete(Root, true); } catch { }
        }
    }
}
