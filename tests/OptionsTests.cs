/*
 * Checks the launcher's Options dialog: how it fills its lists from the settings file, the string
 * table and the Direct3D Manager, which reports one adapter per screen with the modes that fit it,
 * and what OK, Cancel and Default do to the saved settings. Each test opens the dialog with
 * InOptions, reads or sets its boxes in the handler, closes it there, and asserts afterwards on
 * what the handler copied out. Tests of adapters need more than one screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LANLauncher.Tests
{
    public class OptionsTests : Sandbox
    {
        /// <summary>
        /// Aspect ratios a listed mode may have, within 0.01: 1366x768 gives 1.7786, which passes
        /// as 16/9 (1.7778).
        /// </summary>
        static readonly float[] ratios = { 1.5f, 4f / 3, 1.25f, 5f / 3, 16f / 9, 1.6f, 17f / 9 };

        /// <summary>Opens the dialog from the launcher's Options button and hands it to act, which closes it.</summary>
        static void InOptions(LauncherForm launcher, Action<Options> act)
        {
            // WhenOpen finds the dialog by type name while the Options click is still running, and
            // rethrows here anything act throws.
            WhenOpen("Options", form => act((Options)form), () => Click(launcher, "optionsButton"));
        }

        static ComboBox Box(Options options, string name)
        {
            return Get<ComboBox>(options, name);
        }

        static string AdapterOn(Screen screen)
        {
            // The adapter list names each entry by the Description and DeviceName its Direct3D
            // adapter reports.
            return "Display adapter on " + screen.DeviceName;
        }

        /// <summary>Checks that each entry is a kept mode of an X8R8G8B8 adapter on the screen.</summary>
        static void AssertModesFit(List<string> modes, Screen screen)
        {
            Assert.NotEmpty(modes);
            // Entries carry no pixel format, so duplicates would mean modes of both formats were
            // listed.
            Assert.Equal(modes.Count, modes.Distinct().Count());
            foreach (string mode in modes)
            {
                // A mode such as 1280x720x60 splits into width, height and refresh rate.
                int[] parts = mode.Split('x').Select(int.Parse).ToArray();
                Assert.Equal(3, parts.Length);
                // The lower bounds of 800 and 600 require modes smaller than 800x600, such as
                // 640x480, to be dropped.
                Assert.InRange(parts[0], 800, screen.Bounds.Width);
                Assert.InRange(parts[1], 600, screen.Bounds.Height);
                Assert.Contains(ratios, ratio => Math.Abs(ratio - (float)parts[0] / parts[1]) < 0.01f);
            }
        }

        [Fact]
        public void DialogListsWhatTheDeviceOffersInTheChosenLanguage()
        {
            Install(Folder);
            // No resolution is saved, so the dialog must pick its own default.
            SaveSettings("Language:French\nAntialiasing:2\nShadow Detail:Quality\nCommand Line:-safe\n");
            var launcher = ShowLauncher();
            var lists = new Dictionary<string, List<string>>();
            var selected = new Dictionary<string, object>();
            var texts = new List<string>();
            bool identifyVisible = false;
            string commandLine = null;

            InOptions(launcher, options =>
            {
                // Items and selections are copied while the dialog is open and checked after it
                // closes.
                foreach (ComboBox box in options.Controls.OfType<ComboBox>())
                {
                    lists[box.Name] = Items(box);
                    selected[box.Name] = box.SelectedItem;
                }
                foreach (string name in new[] { "resolutionLabel", "aaLabel", "shadowLabel", "okButton", "cancelButton" })
                    texts.Add(Get<Control>(options, name).Text);
                identifyVisible = Get<Button>(options, "identifyAdaptorButton").Visible;
                commandLine = options.GetCommandLine();
                Click(options, "cancelButton");
            });

            Screen[] screens = Screen.AllScreens;
            Assert.True(screens.Length > 1, "Xvfb runs with two screens and +xinerama");
            // Default comes first, then one entry per screen.
            Assert.Equal(new[] { "Default" }.Concat(screens.Select(AdapterOn)), lists["adapterComboBox"]);
            Assert.True(identifyVisible);
            Assert.Equal("Default", selected["adapterComboBox"]);
            // Default lists the first screen's modes and, with no saved resolution, selects
            // 1280x720x60.
            AssertModesFit(lists["resolutionComboBox"], screens[0]);
            Assert.Equal("1280x720x60", selected["resolutionComboBox"]);
            Assert.Equal(new[] { "0", "1", "2", "3" }, lists["aaComboBox"]);
            Assert.Equal("2", selected["aaComboBox"]);
            // The reported maximum anisotropy of 16 gives four steps.
            Assert.Equal(new[] { "1", "2", "3", "4" }, lists["afComboBox"]);
            Assert.Equal(new[] { "Yes", "No" }, lists["ssaoComboBox"]);
            // Only some entries take the French table: Yes, No, Single, Multi and Performance stay
            // as they are.
            Assert.Equal(new[] { "Performance", "Qualité" }, lists["facialQualityComboBox"]);
            Assert.Equal(new[] { "Performance", "Qualité" }, lists["textureComboBox"]);
            foreach (string name in new[] { "shadowComboBox", "lightingComboBox", "envMapComboBox", "LODComboBox" })
                Assert.Equal(new[] { "Performance", "Moyen", "Qualité" }, lists[name]);
            Assert.Equal("Qualité", selected["shadowComboBox"]);
            Assert.Equal(new[] { "Single", "Multi" }, lists["threadingComboBox"]);
            var renderers = new List<string> { "DirectX 9" };
            // The DirectX 11 entry follows what DXFuncs reports on this machine, so the expected
            // list is built from the same call.
            if (new DXFuncs().SupportsDirectX11())
                renderers.Add("DirectX 11");
            Assert.Equal(renderers, lists["directXComboBox"]);
            Assert.Equal(new[] { "Résolution", "Lissage spatial", "Ombres portées", "OK", "Annuler" }, texts);
            Assert.Equal("-safe", commandLine);

            // A card that reaches 8 offers the first two steps and selects the higher one.
            Microsoft.DirectX.Direct3D.Manager.MaxAnisotropy = 8;
            // MaxAnisotropy is static and read by later tests, so finally puts it back to 16 even
            // if the dialog fails.
            try
            {
                InOptions(ShowLauncher(), options =>
                {
                    lists["afComboBox"] = Items(Box(options, "afComboBox"));
                    selected["afComboBox"] = Box(options, "afComboBox").SelectedItem;
                    Click(options, "cancelButton");
                });
            }
            finally
            {
                Microsoft.DirectX.Direct3D.Manager.MaxAnisotropy = 16;
            }
            Assert.Equal(new[] { "1", "2" }, lists["afComboBox"]);
            Assert.Equal("2", selected["afComboBox"]);
        }

        [Fact]
        public void AdapterChoiceRefreshesResolutionsAndIdentifiesItsScreen()
        {
            Install(Folder);
            var launcher = ShowLauncher();
            Screen[] screens = Screen.AllScreens;
            Assert.True(screens.Length > 1, "Xvfb runs with two screens and +xinerama");
            Screen primary = Screen.PrimaryScreen;
            // other is a screen that is not primary, so its adapter and Default point at different
            // screens.
            Screen other = screens.First(screen => screen != primary && !screen.Primary);
            List<string> otherModes = null, defaultModes = null;
            var shown = new List<Rectangle>();
            var names = new List<string>();

            InOptions(launcher, options =>
            {
                var adapters = Box(options, "adapterComboBox");
                // Each identify click opens an IdentifierForm; the handler records its bounds and
                // text, then closes it.
                Action identify = () => WhenOpen("IdentifierForm", form =>
                {
                    shown.Add(form.Bounds);
                    names.Add(Get<TextBox>(form, "idTextBox").Text);
                    Click(form, "closeButton");
                }, () => Click(options, "identifyAdaptorButton"));

                // Choosing the other adapter refreshes the resolution list to that screen's modes
                // before they are copied.
                adapters.SelectedItem = AdapterOn(other);
                otherModes = Items(Box(options, "resolutionComboBox"));
                identify();
                adapters.SelectedItem = "Default";
                defaultModes = Items(Box(options, "resolutionComboBox"));
                identify();
                Click(options, "cancelButton");
            });

            AssertModesFit(otherModes, other);
            AssertModesFit(defaultModes, screens[0]);
            // The lists must differ, which shows that the adapter choice refreshed them.
            Assert.NotEqual(otherModes, defaultModes);
            Assert.Equal(new[] { AdapterOn(other), "Default" }, names);
            Assert.Equal(2, shown.Count);
            foreach (var pair in new[] { Tuple.Create(shown[0], other), Tuple.Create(shown[1], primary) })
            {
                // Each identify form must be centred on its screen, within a pixel for integer
                // halving: a screen at X 1024 and 1024 wide has its centre at X 1536.
                Point centre = new Point(pair.Item1.X + pair.Item1.Width / 2, pair.Item1.Y + pair.Item1.Height / 2);
                Point expected = new Point(pair.Item2.Bounds.X + pair.Item2.Bounds.Width / 2, pair.Item2.Bounds.Y + pair.Item2.Bounds.Height / 2);
                Assert.InRange(centre.X, expected.X - 1, expected.X + 1);
                Assert.InRange(centre.Y, expected.Y - 1, expected.Y + 1);
            }
        }

        [Fact]
        public void OkAppliesChoicesToSettingsAndGame()
        {
            string dir = InstallGame();
            var launcher = ShowLauncher();

            InOptions(launcher, options =>
            {
                Box(options, "aaComboBox").SelectedItem = "3";
                Box(options, "shadowComboBox").SelectedItem = "Performance";
                Get<TextBox>(options, "commandlineTextbox").Text = "-safe";
                Click(options, "okButton");
            });
            // Launching saves the settings with \r\n line ends and passes the new command line to
            // the game ahead of -parentIsLauncher.
            Click(launcher, "launchGameButton");

            string saved = File.ReadAllText(SettingsFile);
            Assert.Contains("Antialiasing:3\r\n", saved);
            Assert.Contains("Shadow Detail:Performance\r\n", saved);
            Assert.Contains("Command Line:-safe\r\n", saved);
            Assert.StartsWith("Arguments: -safe -parentIsLauncher\n", WaitForFile(Path.Combine(dir, "arguments.txt")));
        }

        [Fact]
        public void CancelRevertsAndDefaultResetsAfterAsking()
        {
            Install(Folder);
            // SSAO is saved as NO in capitals while the box shows No.
            SaveSettings("Antialiasing:2\nSSAO:NO\nCommand Line:-safe\n");
            var launcher = ShowLauncher();
            var seen = new List<string>();
            Func<Options, string> state = options => Box(options, "aaComboBox").SelectedItem + " " + Box(options, "ssaoComboBox").SelectedItem + " " + options.GetCommandLine();
            List<string> questions = null;

            // Cancel drops the edits, so the Quit that follows writes back the saved values.
            InOptions(launcher, options =>
            {
                Box(options, "aaComboBox").SelectedItem = "3";
                Box(options, "ssaoComboBox").SelectedItem = "Yes";
                Get<TextBox>(options, "commandlineTextbox").Text = "-other";
                Click(options, "cancelButton");
            });
            Quit(launcher);
            string saved = File.ReadAllText(SettingsFile);
            Assert.Contains("Antialiasing:2\r\n", saved);
            Assert.Contains("SSAO:NO\r\n", saved);
            Assert.Contains("Command Line:-safe\r\n", saved);

            launcher = ShowLauncher();
            // Answering No to Default's question keeps every value; Yes resets antialiasing to 0
            // and SSAO to Yes and clears the command line, and OK saves that.
            InOptions(launcher, options =>
            {
                seen.Add(state(options));
                Answer(DialogResult.No, () => Click(options, "defaultButton"));
                seen.Add(state(options));
                questions = Answer(DialogResult.Yes, () => Click(options, "defaultButton"));
                seen.Add(state(options));
                Click(options, "okButton");
            });
            Quit(launcher);

            // Each state reads "antialiasing SSAO command line", so "0 Yes " ends in a space for
            // the empty command line.
            Assert.Equal(new[] { "2 No -safe", "2 No -safe", "0 Yes " }, seen);
            Assert.Equal(new[] { "Are you sure?" }, questions);
            saved = File.ReadAllText(SettingsFile);
            Assert.Contains("Antialiasing:0\r\n", saved);
            Assert.Contains("SSAO:YES\r\n", saved);
            Assert.Contains("Command Line:\r\n", saved);
        }

        [Fact]
        public void CancelKeepsASavedResolutionThatTheAdapterLacks()
        {
            Install(Folder);
            // Under the README's Xvfb, 1280x1024 fits the first screen only.
            SaveSettings("Adapter:" + AdapterOn(Screen.AllScreens[1]) + "\nResolution:1280x1024x60\n");
            var launcher = ShowLauncher();
            var seen = new List<object>();

            // The second adapter lacks 1280x1024, so the dialog shows 800x600x60 instead; Cancel
            // must leave the saved resolution alone.
            InOptions(launcher, options =>
            {
                seen.Add(Box(options, "resolutionComboBox").SelectedItem);
                Click(options, "cancelButton");
            });
            InOptions(launcher, options =>
            {
                // Default has 1280x1024, so seeing it selected again shows the saved value
                // survived the first Cancel.
                Box(options, "adapterComboBox").SelectedItem = "Default";
                seen.Add(Box(options, "resolutionComboBox").SelectedItem);
                Click(options, "cancelButton");
            });

            Assert.Equal(new object[] { "800x600x60", "1280x1024x60" }, seen);
        }

        [Fact]
        public void WithoutDirectXTheDeviceChoicesAreCut()
        {
            // Without the Managed DirectX folder the launcher warns while it is created and shown,
            // so ShowLauncher runs inside Answer.
            Directory.Delete(DirectXFolder);
            Install(Folder);
            LauncherForm launcher = null;
            var messages = Answer(DialogResult.OK, () => launcher = ShowLauncher());
            var lists = new Dictionary<string, List<string>>();
            var enabled = new Dictionary<string, bool>();

            // The device boxes are copied with their enabled state, then antialiasing is changed
            // and OK pressed.
            InOptions(launcher, options =>
            {
                foreach (string name in new[] { "adapterComboBox", "resolutionComboBox", "afComboBox", "aaComboBox" })
                {
                    lists[name] = Items(Box(options, name));
                    enabled[name] = Box(options, name).Enabled;
                }
                Box(options, "aaComboBox").SelectedItem = "1";
                Click(options, "okButton");
            });
            Quit(launcher);

            Assert.Equal(new[] { "DirectX needs to be updated. Please install the latest DirectX End-User Runtime." }, messages);
            // The device lists shrink to one fixed entry each and are disabled, while antialiasing
            // keeps its four steps, stays enabled and is still saved by OK.
            Assert.Equal(new[] { "Default" }, lists["adapterComboBox"]);
            Assert.Equal(new[] { "1280x720x60" }, lists["resolutionComboBox"]);
            Assert.Equal(new[] { "0" }, lists["afComboBox"]);
            Assert.False(enabled["adapterComboBox"] || enabled["resolutionComboBox"] || enabled["afComboBox"]);
            Assert.Equal(new[] { "0", "1", "2", "3" }, lists["aaComboBox"]);
            Assert.True(enabled["aaComboBox"]);
            Assert.Contains("Antialiasing:1\r\n", File.ReadAllText(SettingsFile));
        }
    }
}
