using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// Windows and modal loops don't mix with parallel tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANLauncher.Tests
{
    /// <summary>
    /// Gives each test a fresh current folder and puts back afterwards what the launcher reads and
    /// writes outside it: the install keys in the registry, the Managed DirectX folder and the
    /// settings folder under Documents.
    /// </summary>
    public abstract class Sandbox : IDisposable
    {
        protected const string GameKey = "Software\\Wow6432Node\\Rockstar Games\\L.A. Noire";
        const string PlainGameKey = "Software\\Rockstar Games\\L.A. Noire";
        static readonly string[] keys = { "Software\\Wow6432Node", Parent(GameKey), GameKey, Parent(PlainGameKey), PlainGameKey };
        protected static readonly string DirectXFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\Microsoft.NET\DirectX for Managed Code";
        protected static readonly string Documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        protected static readonly string SettingsFile = Documents + @"\Rockstar Games\L.A. Noire\settings.ini";
        static readonly string[] folders = { Parent(DirectXFolder), DirectXFolder, Parent(Parent(SettingsFile)), Parent(SettingsFile), Documents + "\\L.A. Noire" };

        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "lanlauncher-" + Guid.NewGuid().ToString("N"));
        readonly string oldFolder = Environment.CurrentDirectory;
        readonly bool[] hadKey = keys.Select(k => { using (var key = Registry.LocalMachine.OpenSubKey(k)) return key != null; }).ToArray();
        readonly object[] installDirs = { InstallDirUnder(GameKey), InstallDirUnder(PlainGameKey) };
        readonly bool[] hadFolder = folders.Select(Directory.Exists).ToArray();
        readonly string oldSettings = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
        readonly List<Form> forms = new List<Form>();

        protected Sandbox()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
            Registry.LocalMachine.DeleteSubKeyTree(GameKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(PlainGameKey, false);
            Directory.CreateDirectory(DirectXFolder);
            File.Delete(SettingsFile);
            StringLocaliser.language = "ENG";
        }

        public void Dispose()
        {
            // A stand-in game that is still running would keep the next test's splash screen open.
            foreach (System.Diagnostics.Process game in System.Diagnostics.Process.GetProcessesByName("LANoire"))
                game.Kill();
            foreach (Form form in forms)
            {
                // The launcher never disposes its Options dialog; left to the finalizer, it throws.
                if (form is LauncherForm)
                    Get<Form>(form, "optionsForm").Dispose();
                form.Dispose();
            }
            Environment.CurrentDirectory = oldFolder;
            Directory.Delete(Folder, true);
            Registry.LocalMachine.DeleteSubKeyTree(GameKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(PlainGameKey, false);
            for (int i = keys.Length - 1; i >= 0; i--)
                if (!hadKey[i])
                    Registry.LocalMachine.DeleteSubKeyTree(keys[i], false);
            for (int i = 0; i < 2; i++)
                if (hadKey[i == 0 ? 2 : 4])
                    using (var key = Registry.LocalMachine.CreateSubKey(i == 0 ? GameKey : PlainGameKey))
                        if (installDirs[i] != null)
                            key.SetValue("InstallDir", installDirs[i]);
            if (oldSettings != null)
                File.WriteAllText(SettingsFile, oldSettings);
            for (int i = folders.Length - 1; i >= 0; i--)
                if (!hadFolder[i] && Directory.Exists(folders[i]))
                    Directory.Delete(folders[i], true);
                else if (hadFolder[i])
                    Directory.CreateDirectory(folders[i]);
            if (oldSettings == null)
                File.Delete(SettingsFile);
        }

        static string Parent(string path)
        {
            return path.Substring(0, path.LastIndexOf('\\'));
        }

        static object InstallDirUnder(string path)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(path))
                return key == null ? null : key.GetValue("InstallDir");
        }

        protected string Log { get { return Path.Combine(Folder, "started.log"); } }

        /// <summary>
        /// An install folder holding the stand-in game and its native twin, and a launcher that
        /// logs its start.
        /// </summary>
        protected string InstallGame()
        {
            string dir = Path.Combine(Folder, "game");
            Directory.CreateDirectory(dir);
            foreach (string file in new[] { "LANoire.exe", "LANoire" })
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Sandbox).Assembly.Location), file), Path.Combine(dir, file));
            Script(Path.Combine(dir, "LANLauncher.exe"), Log);
            Install(dir);
            return dir;
        }

        protected static void SaveSettings(string lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, "[LANSettings]\r\n" + lines.Replace("\n", "\r\n"));
        }

        /// <summary>Records an install folder as the stand-in installer does.</summary>
        protected static void Install(string folder)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(GameKey))
                key.SetValue("InstallDir", folder);
        }

        /// <summary>Creates the launcher as Program.Main does and shows it.</summary>
        protected LauncherForm ShowLauncher()
        {
            var form = new LauncherForm();
            forms.Add(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        protected T Track<T>(T form) where T : Form
        {
            forms.Add(form);
            return form;
        }

        protected static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        protected static void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Clicks Quit, which saves without complaint and closes.</summary>
        protected static void Quit(LauncherForm form)
        {
            Assert.Empty(Answer(DialogResult.OK, () => Click(form, "quitButton")));
            Assert.False(form.Visible);
        }

        /// <summary>Writes an executable script at path that appends its name, arguments and folder to log.</summary>
        protected static void Script(string path, string log)
        {
            File.WriteAllText(path, "#!/bin/sh\necho \"$(basename \"$0\") $* in $PWD\" >> '" + log + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x '" + path + "'").WaitForExit();
        }

        /// <summary>Waits up to five seconds for a file that another process writes.</summary>
        protected static string WaitForFile(string path)
        {
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                System.Threading.Thread.Sleep(50);
            System.Threading.Thread.Sleep(100);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        /// <summary>
        /// Runs action; each form of the named type that opens meanwhile is handed once to handle,
        /// from a timer that keeps ticking inside modal loops.
        /// </summary>
        protected static void WhenOpen(string typeName, Action<Form> handle, Action action)
        {
            var seen = new HashSet<Form>();
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form.GetType().Name == typeName && form.Visible && seen.Add(form))
                    {
                        try
                        {
                            handle(form);
                        }
                        catch (Exception ex)
                        {
                            error = error ?? ex;
                            form.Close();
                        }
                    }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            if (error != null)
                throw error;
        }

        protected static List<string> Items(ComboBox box)
        {
            return box.Items.Cast<object>().Select(item => item.ToString()).ToList();
        }

        /// <summary>Runs action, answers each message box it shows, and returns their texts.</summary>
        protected static List<string> Answer(DialogResult result, Action action)
        {
            var texts = new List<string>();
            WhenOpen("MessageBoxForm", box =>
            {
                texts.Add(Get<string>(box, "msgbox_text"));
                box.DialogResult = result;
                box.Close();
            }, action);
            return texts;
        }
    }
}
