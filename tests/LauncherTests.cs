/*
 * Drives the launcher through Program.Main or a shown LauncherForm, working its controls by
 * reflection, and checks the form's texts and visibility, the settings file, and the log lines
 * that shell scripts append when the launcher starts them under the names of setup, the patcher,
 * the readme, the file browser or the website. The copied game reports its arguments in
 * arguments.txt. Message boxes and dialogs are answered from WhenOpen timers, so modal loops
 * return without a user.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LANLauncher.Tests
{
    public class LauncherTests : Sandbox
    {
        /// <summary>
        /// Main is not public, so it is reached by reflection; args goes in as one element so that
        /// Invoke passes it as Main's string array.
        /// </summary>
        static void Main(params string[] args)
        {
            typeof(LauncherForm).Assembly.GetType("LANLauncher.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        [Fact]
        public void LauncherShowsWithTextsFromTheEnglishTable()
        {
            var form = ShowLauncher();

            Assert.True(form.Visible);
            Assert.Equal("Install game", Get<Button>(form, "launchGameButton").Text);
            Assert.Equal("Quit", Get<Button>(form, "quitButton").Text);
        }

        [Fact]
        public void MainPicksByItsArguments()
        {
            // A start returns at once while another one holds the mutex. Main never releases it,
            // so this comes before this thread's own starts.
            bool shown = false;
            // Closes any LauncherForm that Main opens so that Main can return; true means Main
            // showed the launcher.
            bool ShowsLauncher(params string[] args)
            {
                shown = false;
                WhenOpen("LauncherForm", form => { shown = true; form.Close(); }, () => Main(args));
                return shown;
            }

            using (var held = new ManualResetEvent(false))
            using (var release = new ManualResetEvent(false))
            {
                // A Mutex must be released by the thread that took it, so a separate thread takes
                // it, signals held and keeps it until release is set, while this thread calls
                // Main.
                var holder = new Thread(() =>
                {
                    using (var mutex = new Mutex(false, "Global\\{BB70E2F6-D6D4-4bc2-AC34-E63D84FE43E7}"))
                    {
                        mutex.WaitOne();
                        held.Set();
                        release.WaitOne();
                        mutex.ReleaseMutex();
                    }
                });
                holder.Start();
                held.WaitOne();
                shown = ShowsLauncher("-SkipPatchCheck");
                // The holder releases and exits before the later starts, which need the mutex
                // free.
                release.Set();
                holder.Join();
            }
            Assert.False(shown);

            // With no arguments Main starts the LANPatcher.exe in Folder; the double space in the
            // expected line is the empty argument list.
            Script(Path.Combine(Folder, "LANPatcher.exe"), Log);
            Main();
            Assert.StartsWith("LANPatcher.exe  in " + Folder, WaitForFile(Log));

            // An unknown argument shows nothing, while -SkipPatchCheck shows the launcher once
            // nothing else holds the mutex.
            Assert.False(ShowsLauncher("-Unknown"));
            Assert.True(ShowsLauncher("-SkipPatchCheck"));
        }

        [Fact]
        public void WithoutInstallDirTheButtonRunsSetup()
        {
            var form = ShowLauncher();
            var options = Get<Button>(form, "optionsButton");
            Assert.False(options.Enabled);
            Assert.Equal(System.Drawing.Color.Gray, options.ForeColor);

            // Without setup.exe in Folder the launcher reports it and still hides.
            var messages = Answer(DialogResult.OK, () => Click(form, "launchGameButton"));
            Assert.Equal(new[] { "The setup program could not be found." }, messages);
            Assert.False(form.Visible);

            // Once the script exists, the click starts setup.exe with no arguments in Folder.
            Script(Path.Combine(Folder, "setup.exe"), Log);
            form = ShowLauncher();
            Click(form, "launchGameButton");
            Assert.StartsWith("setup.exe  in " + Folder, WaitForFile(Log));
            Assert.False(form.Visible);
        }

        [Fact]
        public void InstalledGameShowsLaunchStateAndVersion()
        {
            InstallGame();

            var form = ShowLauncher();

            Assert.Equal("Launch game", Get<Button>(form, "launchGameButton").Text);
            Assert.True(Get<Button>(form, "optionsButton").Enabled);
            Assert.Equal("v1.3", Get<Label>(form, "versionLabel").Text);
        }

        [Fact]
        public void LaunchStartsGameWithCommandLineThenSplash()
        {
            string dir = InstallGame();
            SaveSettings("Command Line:-windowed\n");

            var form = ShowLauncher();
            Get<ComboBox>(form, "keyboardComboBox").SelectedItem = "US";
            Click(form, "launchGameButton");

            // The game runs with the install folder as working folder and writes arguments.txt
            // there; its lines end in \n, the platform newline it writes.
            Assert.Equal("Arguments: -windowed -parentIsLauncher\nWorking folder: " + dir + "\n", WaitForFile(Path.Combine(dir, "arguments.txt")));
            // The launcher also starts the LANLauncher.exe of the install folder, a logging script
            // here, with -SplashScreen Loading, and saves the keyboard choice.
            Assert.StartsWith("LANLauncher.exe -SplashScreen Loading", WaitForFile(Log));
            Assert.False(form.Visible);
            Assert.Contains("Keyboard:US", File.ReadAllText(SettingsFile));
        }

        [Fact]
        public void LaunchWithoutGameExecutableShowsMessageAndStays()
        {
            // InstallDir points at Folder, which holds no game executable.
            Install(Folder);
            var form = ShowLauncher();

            var messages = Answer(DialogResult.OK, () => Click(form, "launchGameButton"));

            Assert.Equal(new[] { "The game executable could not be found." }, messages);
            Assert.True(form.Visible);
        }

        [Fact]
        public void SplashShowsSavedLanguageAndStaysWhileTheGameRuns()
        {
            SaveSettings("Language:French\n");

            var splash = Track(new SplashScreen("Loading"));
            Assert.Equal("(Chargement...)", Get<Label>(splash, "splashScreenMessage").Text);
            // With no game process running, the splash closes by itself within two seconds, well
            // before RunSplash's ten-second cap.
            Assert.True(RunSplash(splash) < 2000);

            // Started from here, the game's working folder is the current one, Folder, so waiting
            // for its arguments.txt ensures it runs before the splash opens.
            var game = Process.Start(Path.Combine(InstallGame(), "LANoire.exe"));
            WaitForFile(Path.Combine(Folder, "arguments.txt"));
            // The game keeps running for five seconds, so the splash must stay at least two and
            // close once the game is gone.
            long shown = RunSplash(Track(new SplashScreen("Loading")));
            Assert.True(game.WaitForExit(2000));
            Assert.InRange(shown, 2000, 9000);
        }

        /// <summary>Runs the splash screen until it closes (at most ten seconds) and returns how long that took.</summary>
        static long RunSplash(SplashScreen splash)
        {
            // The Windows Forms timer ticks on this thread inside Application.Run, so its tick can
            // close the splash.
            var watch = Stopwatch.StartNew();
            var stop = new System.Windows.Forms.Timer { Interval = 10000 };
            stop.Tick += (s, e) => splash.Close();
            stop.Start();
            Application.Run(splash);
            stop.Dispose();
            return watch.ElapsedMilliseconds;
        }

        [Fact]
        public void LanguageChoiceRelocalisesAndIsSavedAndRestored()
        {
            var form = ShowLauncher();
            var box = Get<ComboBox>(form, "languagesComboBox");
            Assert.Equal(new[] { "English", "French", "Italian", "German", "Spanish" }, Items(box));

            // Selecting French relocalises the form at once and renames the selected entry to
            // Français.
            box.SelectedItem = "French";
            Assert.Equal("LANGUE", Get<Label>(form, "LANGUAGE").Text);
            Assert.Equal("Le jeux n'est pas installé", Get<Button>(form, "launchGameButton").Text);
            Assert.Equal("Quitter", Get<Button>(form, "quitButton").Text);
            Assert.Equal("Français", box.SelectedItem);
            Quit(form);
            Assert.Contains("Language:French", File.ReadAllText(SettingsFile));

            // With the static language back at ENG, the next launcher can only get French from the
            // settings file.
            StringLocaliser.language = "ENG";
            form = ShowLauncher();
            Assert.Equal("Français", Get<ComboBox>(form, "languagesComboBox").SelectedItem);
            Assert.Equal("LANGUE", Get<Label>(form, "LANGUAGE").Text);
        }

        [Fact]
        public void WithoutSavedLanguageTheCultureLanguageIsChosen()
        {
            // CurrentUICulture belongs to the test thread, which later tests share, so it is put
            // back in finally.
            var culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            try
            {
                var form = ShowLauncher();
                Assert.Equal("Deutsch", Get<ComboBox>(form, "languagesComboBox").SelectedItem);
                Assert.Equal("Sprache:", Get<Label>(form, "LANGUAGE").Text);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void KeyboardChoiceIsSavedAndRestored()
        {
            var form = ShowLauncher();
            var box = Get<ComboBox>(form, "keyboardComboBox");
            Assert.Equal(new[] { "UK", "US", "FR", "IT", "DE", "ES" }, Items(box));

            box.SelectedItem = "IT";
            Quit(form);
            Assert.Contains("Keyboard:IT", File.ReadAllText(SettingsFile));

            form = ShowLauncher();
            Assert.Equal("IT", Get<ComboBox>(form, "keyboardComboBox").SelectedItem);
        }

        [Fact]
        public void ReadmeStartsTheFileForTheChosenLanguage()
        {
            // InstallDir is Folder/game while the current folder is Folder, so readmes in the two
            // folders can be told apart.
            string dir = Path.Combine(Folder, "game");
            Directory.CreateDirectory(dir);
            Install(dir);
            var form = ShowLauncher();
            Get<ComboBox>(form, "languagesComboBox").SelectedItem = "Italian";

            // Italian with only Readme.txt present falls back to the plain readme; a ReadmeITA.txt
            // in Folder then wins over it.
            Script(Path.Combine(Folder, "Readme.txt"), Log);
            Click(form, "readmeButton");
            Assert.StartsWith("Readme.txt ", WaitForFile(Log));
            File.Delete(Log);

            Script(Path.Combine(Folder, "ReadmeITA.txt"), Log);
            Click(form, "readmeButton");
            Assert.StartsWith("ReadmeITA.txt ", WaitForFile(Log));
            File.Delete(Log);

            // An install-folder ReadmeITA.txt wins over Folder's; it logs to its own file, so
            // Log's absence shows Folder's copy was not started.
            Script(Path.Combine(dir, "ReadmeITA.txt"), Log + "2");
            Click(form, "readmeButton");
            Assert.StartsWith("ReadmeITA.txt ", WaitForFile(Log + "2"));
            Assert.False(File.Exists(Log));
        }

        [Fact]
        public void SaveFolderAndWebsiteButtonsStartTheirTargets()
        {
            var form = ShowLauncher();
            Script(Path.Combine(Folder, "explorer.exe"), Log);

            // Without the save folder under Documents the click starts nothing; half a second
            // leaves time for a start to show.
            Click(form, "saveFolderButton");
            Thread.Sleep(500);
            Assert.False(File.Exists(Log));

            Directory.CreateDirectory(Documents + @"\L.A. Noire");
            Click(form, "saveFolderButton");
            Assert.StartsWith("explorer.exe ", WaitForFile(Log));
            Assert.EndsWith("L.A. Noire in " + Folder + "\n", WaitForFile(Log));

            Assert.Equal("Save games", Get<Button>(form, "saveFolderButton").Text);
            Assert.Equal("Website", Get<Button>(form, "rockstarWebsiteButton").Text);
            Directory.CreateDirectory(Path.Combine(Folder, "http:"));
            Script(Path.Combine(Folder, "http:", "www.game-publisher.example"), Log + "2");
            Click(form, "rockstarWebsiteButton");
            Assert.StartsWith("www.game-publisher.example ", WaitForFile(Log + "2"));
        }
    }
}
