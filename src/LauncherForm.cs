/*
 * Runs the game's startup window. It finds the game and companion installs in the registry, fills
 * the language and keyboard choices through the shared Settings object, shows version information,
 * and launches either the installer or the game. The constructor fixes the order: CheckRegistry
 * runs first because the version reads and the launch/install mode depend on the directories it
 * stores, and both settings exist before the Options dialog is built over them. Choosing a
 * language swaps StringLocaliser's language code and walks the control tree, re-localising each
 * control by its Name. Launching saves settings, starts the game with the Command Line setting
 * plus a launcher flag, starts a splash copy of the launcher, then closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace LANLauncher
{
    /// <summary>
    /// The window holds the single Settings instance that the combo boxes, the Options dialog and
    /// the save-on-exit paths all share.
    /// </summary>
    public class LauncherForm : Form
    {
        /// <summary>
        /// Win32 imports used by GetKeyboardLayouts to find the thread that owns the foreground
        /// window and query its keyboard layout.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(IntPtr handleWindow, out int lpdwProcessID);

        [DllImport("user32.dll")]
        private static extern IntPtr GetKeyboardLayout(int WindowsThreadProcessID);

        /// <summary>
        /// Maps each English language name, which is the stored setting value, to the three-letter
        /// code assigned to StringLocaliser.language.
        /// </summary>
        Dictionary<string, string> languages = new Dictionary<string, string>();
        Settings settings = new Settings();
        /// <summary>
        /// Stays empty until CheckRegistry finds InstallDir; every game path is built by appending
        /// a backslash and a file name to it.
        /// </summary>
        string gameInstallDir = "";
        /// <summary>
        /// Holds the game executable's two-part version, e.g. "1.0", or empty when the executable
        /// is absent.
        /// </summary>
        string currentGameVersion = "";
        /// <summary>
        /// Filled by CheckRegistry from the companion install key's InstallFolder value; stays
        /// empty if that key or value is absent.
        /// </summary>
        string socialClubInstallDir = "";
        string socialClubVersion = "";

        /// <summary>
        /// The handlers are attached here rather than in InitializeComponent, and CheckRegistry
        /// precedes the version reads because those reads build paths from the install directories
        /// it sets.
        /// </summary>
        public LauncherForm()
        {
            InitializeComponent();

            // event handling. needed to stop the combo boxes 
            // scrolling with the mouse and wiping the first click of the application.
            this.languagesComboBox.SelectedValueChanged += new System.EventHandler(this.languagesComboBox_SelectedValueChanged);
            this.keyboardComboBox.SelectedValueChanged += new System.EventHandler(this.keyboardComboBox_SelectedValueChanged);
            CheckRegistry();

            #region Add Settings and Default Values
            //add the available languages to the settings
            settings.AddSetting("Keyboard", "", keyboardComboBox, null);
            // The UI culture's full English name is the default, e.g. "French (France)"; the loop
            // below narrows it to the dictionary key it contains, "French", and a culture matching
            // no key keeps its full name.
            string currentLanguage = CultureInfo.CurrentUICulture.EnglishName;
            languages.Add("English", "ENG");
            languages.Add("French", "FRA");
            languages.Add("Italian", "ITA");
            languages.Add("German", "DEU");
            languages.Add("Spanish", "ESP");
            foreach (KeyValuePair<string, string> x in languages)
            {
                if (CultureInfo.CurrentUICulture.EnglishName.Contains(x.Key))
                {
                    currentLanguage = x.Key;
                }
            }

            // The Keyboard setting is added above, so this call finds it and fills its values
            // before the Language setting is created.
            GetKeyboardLayouts();
            settings.AddSetting("Language", currentLanguage, languagesComboBox, null);
            #endregion

            #region Options Initialisation
            //settings have been retrieved from file, time to update the options form
            optionsForm = new Options(settings);
            #endregion
            #region current Language For Initialisation
            // Collects whether any AddValue call returned true; the selection below runs only when
            // all of them returned false.
            bool added = false;
            Setting setting = settings.GetSetting("Language");
            
            foreach (KeyValuePair<string, string> entry in languages)
            {
                added |= setting.AddValue(entry.Key);
            }

            if (added == false)
            {
                CultureInfo currentCulture = CultureInfo.CurrentUICulture;
                int index = 0;
                // Picks the position of the first possible value whose key appears in the UI
                // culture name, e.g. "German (Germany)" with values in order English, French,
                // Italian, German gives index 3.
                foreach (KeyValuePair<string, string> entry in setting.PossibleValues)
                {
                    if (currentCulture.EnglishName.IndexOf(entry.Key) != -1)
                        break;
                    
                    index++;
                }
                // With no match the loop leaves index equal to the number of possible values, so
                // an index past the combo's item count falls back to the first entry.
                if (index >= this.languagesComboBox.Items.Count)
                    index = 0;
                this.languagesComboBox.SelectedIndex = index;              
            }
            setting.UpdateValue();

            // A combo with a single choice is disabled since there is nothing to pick.
            if (this.languagesComboBox.Items.Count == 1)
            {
                this.languagesComboBox.Enabled = false;
            }
            if (keyboardComboBox.Items.Count == 1)
            {
                keyboardComboBox.Enabled = false;
            }
            #endregion   
            #region Current Version Label

            // Retrieve the file version number. This will be used as our current Game Version
            FileVersionInfo myFileVersionInfo;
            // The version label shows the product major and minor parts, e.g. "v1.0"; a missing
            // executable blanks both label and version.
            if (File.Exists(gameInstallDir + "\\LANoire.exe"))
            {
                myFileVersionInfo = FileVersionInfo.GetVersionInfo(gameInstallDir + "\\LANoire.exe");
                string ExeComments = myFileVersionInfo.Comments;
                this.versionLabel.Text = "v" + myFileVersionInfo.ProductMajorPart + "." + myFileVersionInfo.ProductMinorPart;
                currentGameVersion = myFileVersionInfo.FileVersion;
                // FileVersion is cut before its second comma and the separators turned into dots,
                // e.g. "1, 0, 2392, 1" gives "1, 0" and then "1.0"; with one comma or none,
                // lastlast is -1 and the whole string is kept.
                int last = currentGameVersion.IndexOf(",");
                int lastlast = currentGameVersion.IndexOf(",", last+1);
                if (lastlast > -1)
                    currentGameVersion = currentGameVersion.Substring(0, lastlast);
                currentGameVersion = currentGameVersion.Replace(", ", ".");
            }
            else
            {
                this.versionLabel.Text = "";
                currentGameVersion = "";
            }

            // Retrieve the Social Club version number.
            if (File.Exists(socialClubInstallDir + "\\socialclub.dll"))
            {
                myFileVersionInfo = FileVersionInfo.GetVersionInfo(socialClubInstallDir + "\\socialclub.dll");
                string ExeComments = myFileVersionInfo.Comments;
                this.socialClubVersion = myFileVersionInfo.FileVersion;
                this.socialClubVersion = this.socialClubVersion.Replace(", ", ".");
            }
            else
            {
                this.socialClubVersion = "";
            }
            #endregion

            #region Update Checky

            // Both status labels start hidden; SetPatchCheckStrings is what writes their text.
            gamePatchStatusLabel.Visible = false;
            scPatchStatusLabel.Visible = false;
            patchRequired = true;

            #endregion
        }

        /// <summary>
        /// Any keyboard pick marks the settings dirty so the next SaveToFile writes it.
        /// </summary>
        void keyboardComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            settings.SetSettingsNeedSaved();
        }
        /// <summary>
        /// Rebuilds the Keyboard setting's choices from six fixed layout codes and, when none of
        /// the AddValue calls returned true, preselects one from the current input language. It
        /// also clears StringLocaliser's manual localisations first.
        /// </summary>
        void GetKeyboardLayouts()
        {
            StringLocaliser.manualLocalisations.Clear();
            InputLanguageCollection installedLanguages = InputLanguage.InstalledInputLanguages;
            int pid;
            Setting setting = settings.GetSetting("Keyboard");
            // Recreates the setting when called before the constructor has added it, so the code
            // below always has a setting to fill.
            if (setting == null)
            {
                settings.AddSetting("Keyboard", "", keyboardComboBox, null);
                setting = settings.GetSetting("Keyboard");
            }
            bool added = false;
            setting.Clear();

            IntPtr hWnd = GetForegroundWindow();
            int iWindowsThreadProcessId = GetWindowThreadProcessId(hWnd, out pid);
            GetKeyboardLayout(iWindowsThreadProcessId);

            added |= setting.AddValue("UK");
            added |= setting.AddValue("US");
            added |= setting.AddValue("FR");
            added |= setting.AddValue("IT");
            added |= setting.AddValue("DE");
            added |= setting.AddValue("ES");
            if (added == false)
            {
                // UK is the default; an exact culture name match then overrides it. The US branch
                // has no return, but the later comparisons cannot match the same name, so the
                // result is still US.
                ComboBox c = (ComboBox)setting.AttachedControl;
                c.SelectedIndex = 0;
                setting.WorkingValue = "UK";
                if (InputLanguage.CurrentInputLanguage.Culture.EnglishName == "English (United States)")
                {
                    c.SelectedItem = StringLocaliser.LocaliseString("US");
                    setting.WorkingValue = "US";
                }
                if (InputLanguage.CurrentInputLanguage.Culture.EnglishName == "English (United Kingdom)")
                {
                    c.SelectedItem = StringLocaliser.LocaliseString("UK");
                    setting.WorkingValue = "UK";
                    return;
                }
                if (InputLanguage.CurrentInputLanguage.Culture.EnglishName == "French (France)")
                {
                    c.SelectedItem = StringLocaliser.LocaliseString("FR");
                    setting.WorkingValue = "FR";
                    return;
                }
                if (InputLanguage.CurrentInputLanguage.Culture.EnglishName == "Italian (Italy)")
                {
                    c.SelectedItem = StringLocaliser.LocaliseString("IT");
                    setting.WorkingValue = "IT";
                    return;
                }
                if (InputLanguage.CurrentInputLanguage.Culture.EnglishName == "German (Germany)")
                {
                    c.SelectedItem = StringLocaliser.LocaliseString("DE");
                    setting.WorkingValue = "DE";
                    return;
                }
                if (InputLanguage.CurrentInputLanguage.Culture.EnglishName == "Spanish (Spain)")
                {
                    c.SelectedItem = StringLocaliser.LocaliseString("ES");
                    setting.WorkingValue = "ES";
                    return;
                }
            }
        }
        /// <summary>
        /// Reads both install locations from the local machine hive, trying the 32-bit view under
        /// Wow6432Node first and then the native path.
        /// </summary>
        void CheckRegistry()
        {
            string regKey = "Software\\Rockstar Games\\L.A. Noire";
            string regKey64 = "Software\\Wow6432Node\\Rockstar Games\\L.A. Noire";

            RegistryKey regKeyAppRoot = Registry.LocalMachine.OpenSubKey(regKey64);
            if (regKeyAppRoot == null)
                regKeyAppRoot = Registry.LocalMachine.OpenSubKey(regKey);
            // A missing game key switches the launch button into install mode and greys out
            // Options; a key present without InstallDir leaves the button's text and mode
            // unchanged.
            if (regKeyAppRoot != null)
            {
                object value = regKeyAppRoot.GetValue("InstallDir");
                regKeyAppRoot.Close();
                if (value != null)
                {
                    gameInstallDir = value.ToString();
                    // The launch button's text is set here as well as by re-localisation because
                    // its mode decides which key it shows.
                    this.launchGameButton.Text = StringLocaliser.LocaliseString("launchGameButton");
                    this.optionsButton.Enabled = true;
                    launchGameButtonInstallsGame = false;
                }
            }
            else
            {
                launchGameButton.Text = StringLocaliser.LocaliseString("INSTALLGAME");
                optionsButton.Enabled = false;
                optionsButton.ForeColor = Color.Gray;
                launchGameButtonInstallsGame = true;
            }

            regKeyAppRoot = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Rockstar Games\\Rockstar Games Social Club");
            if (regKeyAppRoot == null)
                regKeyAppRoot = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Rockstar Games\\Rockstar Games Social Club");
            if (regKeyAppRoot != null)
            {
                object value = regKeyAppRoot.GetValue("InstallFolder");
                regKeyAppRoot.Close();
                if (value != null)
                {
                    socialClubInstallDir = value.ToString();
                }
            }
        }
        /// <summary>
        /// Localises a control and, recursively, all its children, using each control's Name as the
        /// string key and Name plus "_TT" as its tooltip key.
        /// </summary>
        void LocaliseControl(Control _control)
        {
            string tooltip = StringLocaliser.LocaliseString(_control.Name + "_TT");
            // A key found nowhere comes back as it is: that control has no tooltip.
            toolTip.SetToolTip(_control, tooltip == _control.Name + "_TT" ? null : tooltip);
            // Combo boxes are skipped, children included, so writing Text does not replace their
            // displayed selection; their items are localised through the settings instead.
            if (_control is ComboBox)
                return;
            // The version label keeps the file version text set in the constructor.
            if(_control.Name != "versionLabel")
                _control.Text = StringLocaliser.LocaliseString(_control.Name, true);
            
            foreach (Control x in _control.Controls)
            {
                LocaliseControl(x);
            }
        }
        /// <summary>
        /// Re-localising the settings and setting SelectedIndex at the end of this handler raise
        /// this event again. The suppress flag makes those nested calls return at once instead of
        /// re-localising in a loop.
        /// </summary>
        void languagesComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.suppress)
                return;
            // Captured before re-localising so the same position can be restored once the items
            // have been retranslated.
            int selectedIndex = languagesComboBox.SelectedIndex;
            Setting setting = settings.GetSetting("Language");
            // The displayed text is mapped back to its English key to match the dictionary.
            // WorkingValue stores that key, e.g. "French", which the settings file, the next
            // start, the splash screen and the readme lookup read back.
            string delocalisedValue = setting.DelocaliseValue(languagesComboBox.SelectedItem.ToString());

            foreach (KeyValuePair<string, string> pair in languages)
            {
                if (delocalisedValue == pair.Key)
                {
                    setting.WorkingValue = pair.Key;
                    // e.g. the key "French" sets the code "FRA", which every later LocaliseString
                    // call uses.
                    StringLocaliser.language = pair.Value;                  //change the localisation language
                    LocaliseControl(this);                                  //re-localise the control
                    #region Fancy Update Installation Button Stuffs
                    // Set after LocaliseControl because that pass always writes the
                    // launchGameButton key, which is wrong when the button installs the game.
                    if (launchGameButtonInstallsGame)
                    {
                        launchGameButton.Text = StringLocaliser.LocaliseString("INSTALLGAME");
                    }
                    else
                    {
                        launchGameButton.Text = StringLocaliser.LocaliseString("launchGameButton");
                    }
                    #endregion
                    // Re-localising selects the chosen entry again, which raises this event too.
                    suppress = true;
                    settings.LocaliseSettings();                            //localise all settings
                    settings.SetSettingsNeedSaved();                        //tell the settings class I've changed stuff
                    languagesComboBox.SelectedIndex = selectedIndex;
                    suppress = false;
                    return;
                }
            }
        }
        //------------------------------------------------------------------------------
        // Name: quitButton_Click()
        // Desc: Save the settings and exit the launcher.
        //------------------------------------------------------------------------------
        void quitButton_Click(object sender, EventArgs e)
        {
            settings.SaveToFile();
            this.Close();
        }
        //------------------------------------------------------------------------------
        // Name: launchGameButton_Click()
        // Desc: Save the settings to the file, and then launch the game with
        //		 the game specific info from the Game Settings Tab.
        //------------------------------------------------------------------------------
        void launchGameButton_Click(object sender, EventArgs e)
        {
            #region Install Game
            // Install mode runs setup.exe from the current working directory; whether it is found,
            // started or fails to start, the launcher closes afterward.
            if (launchGameButtonInstallsGame)
            {
                if (!System.IO.File.Exists("setup.exe"))
                {
                    MessageBox.Show(StringLocaliser.LocaliseString("SETUPMISSING"));
                    Close();
                    return;
                }
                //starting info for the setup exe (primary window)
                ProcessStartInfo primaryStart = new ProcessStartInfo();

                primaryStart.UseShellExecute = true;
                primaryStart.FileName = "setup.exe";
                try
                {
                    Process.Start(primaryStart);//start the setup
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                Close();
                return;
            }
            #endregion
            else
            {
                // Settings are saved before the executable check, so they persist even when the
                // game is missing and the window stays open with a message.
                settings.SaveToFile();													//save the settings before running the game
                if (!System.IO.File.Exists(gameInstallDir + "\\LANoire.exe"))
                {
                    MessageBox.Show(StringLocaliser.LocaliseString("EXEMISSING"));
                    return;
                }
                //starting info for the core exe (primary window)
                ProcessStartInfo primaryStart = new ProcessStartInfo();

                primaryStart.UseShellExecute = true;
                primaryStart.FileName = gameInstallDir + "\\LANoire.exe";
                primaryStart.WorkingDirectory = gameInstallDir;
                Setting setting = settings.GetSetting("Command Line");
                // The Command Line setting's value is passed through as-is, followed by the
                // launcher flag, e.g. "-windowed" becomes "-windowed -parentIsLauncher".
                primaryStart.Arguments = setting.Value + " -parentIsLauncher";

                Process primaryProcess = null;
                try
                {
                    // The patch thread is stopped first, when it has been set, so it does not keep
                    // running as the launcher closes.
                    if (patchCheckThread != null)
                        patchCheckThread.Abort();
                    primaryProcess = Process.Start(primaryStart);				//start the core game
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                // The splash copy of the launcher is started from the game directory only when
                // Process.Start returned a process; the form closes either way.
                if (primaryProcess != null)
                {
                    ProcessStartInfo splashStart = new ProcessStartInfo();
                    splashStart.FileName = gameInstallDir + "\\LANLauncher.exe";
                    splashStart.Arguments = "-SplashScreen Loading";
                    Process.Start(splashStart);
                }
                this.Close();
            }
        }
        //------------------------------------------------------------------------------
        // Name: rockstarWebsiteButton_Click()
        // Desc: Launch the user's default browser and go to the publisher's website
        //------------------------------------------------------------------------------
        void rockstarWebsiteButton_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.game-publisher.example");
        }
        //------------------------------------------------------------------------------
        // Name: optionsButton_Click()
        // Desc: Show the options form, and update when it closes.
        //------------------------------------------------------------------------------
        void optionsButton_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the Options window closes, so the command line read after it
            // reflects the user's edits.
            optionsForm.ShowDialog();
            commandlineArgs = optionsForm.GetCommandLine();
        }
        //------------------------------------------------------------------------------
        // Name: readmeButton_Click()
        // Desc: Find the readme and launch the default viewer.
        //------------------------------------------------------------------------------
        void readmeButton_Click(object sender, EventArgs e)
        {
            // The file name is chosen from the stored English language name, e.g. "German" gives
            // "ReadmeDEU.txt"; an unmatched name keeps "Readme.txt".
            string current = "Readme.txt";
            string item = languagesComboBox.SelectedItem.ToString();
            Setting setting = settings.GetSetting("Language");
            if (setting.WorkingValue.Contains("English"))
                current = "ReadmeENG.txt";
            else if (setting.WorkingValue.Contains("French"))
                current = "ReadmeFRA.txt";
            else if (setting.WorkingValue.Contains("Italian"))
                current = "ReadmeITA.txt";
            else if (setting.WorkingValue.Contains("German"))
                current = "ReadmeDEU.txt";
            else if (setting.WorkingValue.Contains("Spanish"))
                current = "ReadmeESP.txt";
            else if (setting.WorkingValue.Contains("Russian"))
                current = "ReadmeRUS.txt";

            // Tries the game directory first, then the working directory with the same name, then
            // a plain Readme.txt there; if none exists nothing opens.
            if (System.IO.File.Exists(gameInstallDir + "\\" + current))
                Process.Start(gameInstallDir + "\\" + current);
            else if (System.IO.File.Exists(current))
                Process.Start(current);
            else if (System.IO.File.Exists("Readme.txt"))
                Process.Start("Readme.txt");

        }
        //------------------------------------------------------------------------------
        // Name: saveFolderButton_Click()
        // Desc: Open the save game folder in Explorer.
        //------------------------------------------------------------------------------
        void saveFolderButton_Click(object sender, EventArgs e)
        {
            // The folder is the game's directory under the user's Documents folder; Explorer opens
            // only if it already exists.
            String path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\L.A. Noire";
            if (System.IO.Directory.Exists(path))
                Process.Start("explorer.exe", path);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls. Each control's Name is also its localisation key and tooltip key
        /// prefix, so renaming a control changes which strings it receives.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LauncherForm));
            this.optionsButton = new System.Windows.Forms.Button();
            this.quitButton = new System.Windows.Forms.Button();
            this.languagesComboBox = new System.Windows.Forms.ComboBox();
            this.readmeButton = new System.Windows.Forms.Button();
            this.saveFolderButton = new System.Windows.Forms.Button();
            this.rockstarWebsiteButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.launchGameButton = new System.Windows.Forms.Button();
            this.LANGUAGE = new System.Windows.Forms.Label();
            this.keyboardComboBox = new System.Windows.Forms.ComboBox();
            this.KEYBOARD = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.gamePatchStatusLabel = new System.Windows.Forms.Label();
            this.scPatchStatusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsButton
            // 
            this.optionsButton.BackgroundImage = global::LANLauncher.Properties.Resources.Button;
            this.optionsButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.optionsButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.optionsButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.optionsButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.optionsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.optionsButton.ForeColor = System.Drawing.Color.White;
            this.optionsButton.Location = new System.Drawing.Point(270, 107);
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.Size = new System.Drawing.Size(134, 30);
            this.optionsButton.TabIndex = 2;
            this.optionsButton.Text = "OPTIONS";
            this.optionsButton.UseVisualStyleBackColor = false;
            this.optionsButton.Click += new System.EventHandler(this.optionsButton_Click);
            // 
            // quitButton
            // 
            this.quitButton.BackgroundImage = global::LANLauncher.Properties.Resources.Button;
            this.quitButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.quitButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.quitButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.quitButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.quitButton.ForeColor = System.Drawing.Color.White;
            this.quitButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.quitButton.Location = new System.Drawing.Point(270, 223);
            this.quitButton.Name = "quitButton";
            this.quitButton.Size = new System.Drawing.Size(134, 30);
            this.quitButton.TabIndex = 4;
            this.quitButton.Text = "QUIT";
            this.quitButton.UseVisualStyleBackColor = true;
            this.quitButton.Click += new System.EventHandler(this.quitButton_Click);
            // 
            // languagesComboBox
            // 
            this.languagesComboBox.BackColor = System.Drawing.Color.DimGray;
            this.languagesComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.languagesComboBox.FormattingEnabled = true;
            this.languagesComboBox.Location = new System.Drawing.Point(12, 197);
            this.languagesComboBox.Name = "languagesComboBox";
            this.languagesComboBox.Size = new System.Drawing.Size(239, 21);
            this.languagesComboBox.TabIndex = 5;
            // 
            // readmeButton
            // 
            this.readmeButton.BackgroundImage = global::LANLauncher.Properties.Resources.Button;
            this.readmeButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.readmeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.readmeButton.ForeColor = System.Drawing.Color.White;
            this.readmeButton.Location = new System.Drawing.Point(270, 165);
            this.readmeButton.Name = "readmeButton";
            this.readmeButton.Size = new System.Drawing.Size(134, 30);
            this.readmeButton.TabIndex = 9;
            this.readmeButton.Text = "README";
            this.readmeButton.UseVisualStyleBackColor = true;
            this.readmeButton.Click += new System.EventHandler(this.readmeButton_Click);
            // 
            // saveFolderButton
            // 
            this.saveFolderButton.BackgroundImage = global::LANLauncher.Properties.Resources.Button;
            this.saveFolderButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.saveFolderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveFolderButton.ForeColor = System.Drawing.Color.White;
            this.saveFolderButton.Location = new System.Drawing.Point(270, 281);
            this.saveFolderButton.Name = "saveFolderButton";
            this.saveFolderButton.Size = new System.Drawing.Size(134, 30);
            this.saveFolderButton.TabIndex = 16;
            this.saveFolderButton.Text = "SAVEFOLDER";
            this.saveFolderButton.UseVisualStyleBackColor = true;
            this.saveFolderButton.Click += new System.EventHandler(this.saveFolderButton_Click);
            // 
            // rockstarWebsiteButton
            // 
            this.rockstarWebsiteButton.BackgroundImage = global::LANLauncher.Properties.Resources.Button;
            this.rockstarWebsiteButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.rockstarWebsiteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rockstarWebsiteButton.ForeColor = System.Drawing.Color.White;
            this.rockstarWebsiteButton.Location = new System.Drawing.Point(270, 339);
            this.rockstarWebsiteButton.Name = "rockstarWebsiteButton";
            this.rockstarWebsiteButton.Size = new System.Drawing.Size(134, 30);
            this.rockstarWebsiteButton.TabIndex = 17;
            this.rockstarWebsiteButton.Text = "WEBSITE";
            this.rockstarWebsiteButton.UseVisualStyleBackColor = true;
            this.rockstarWebsiteButton.Click += new System.EventHandler(this.rockstarWebsiteButton_Click);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LANLauncher.Properties.Resources.Launcher;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(252, 134);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // launchGameButton
            // 
            this.launchGameButton.BackgroundImage = global::LANLauncher.Properties.Resources.Button;
            this.launchGameButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.launchGameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.launchGameButton.ForeColor = System.Drawing.Color.White;
            this.launchGameButton.Location = new System.Drawing.Point(270, 49);
            this.launchGameButton.Name = "launchGameButton";
            this.launchGameButton.Size = new System.Drawing.Size(134, 30);
            this.launchGameButton.TabIndex = 0;
            this.launchGameButton.Text = "LAUNCHGAME";
            this.launchGameButton.UseVisualStyleBackColor = true;
            this.launchGameButton.Click += new System.EventHandler(this.launchGameButton_Click);
            // 
            // LANGUAGE
            // 
            this.LANGUAGE.AutoSize = true;
            this.LANGUAGE.ForeColor = System.Drawing.Color.White;
            this.LANGUAGE.Location = new System.Drawing.Point(13, 181);
            this.LANGUAGE.Name = "LANGUAGE";
            this.LANGUAGE.Size = new System.Drawing.Size(66, 13);
            this.LANGUAGE.TabIndex = 11;
            this.LANGUAGE.Text = "LANGUAGE";
            // 
            // keyboardComboBox
            // 
            this.keyboardComboBox.BackColor = System.Drawing.Color.DimGray;
            this.keyboardComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyboardComboBox.FormattingEnabled = true;
            this.keyboardComboBox.Location = new System.Drawing.Point(12, 247);
            this.keyboardComboBox.Name = "keyboardComboBox";
            this.keyboardComboBox.Size = new System.Drawing.Size(238, 21);
            this.keyboardComboBox.TabIndex = 6;
            // 
            // KEYBOARD
            // 
            this.KEYBOARD.AutoSize = true;
            this.KEYBOARD.ForeColor = System.Drawing.Color.White;
            this.KEYBOARD.Location = new System.Drawing.Point(13, 231);
            this.KEYBOARD.Name = "KEYBOARD";
            this.KEYBOARD.Size = new System.Drawing.Size(66, 13);
            this.KEYBOARD.TabIndex = 12;
            this.KEYBOARD.Text = "KEYBOARD";
            // 
            // versionLabel
            // 
            this.versionLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionLabel.ForeColor = System.Drawing.Color.White;
            this.versionLabel.Location = new System.Drawing.Point(107, 113);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(60, 13);
            this.versionLabel.TabIndex = 13;
            this.versionLabel.Text = "label1";
            this.versionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // gamePatchStatusLabel
            // 
            this.gamePatchStatusLabel.ForeColor = System.Drawing.Color.White;
            this.gamePatchStatusLabel.Location = new System.Drawing.Point(37, 129);
            this.gamePatchStatusLabel.Name = "gamePatchStatusLabel";
            this.gamePatchStatusLabel.Size = new System.Drawing.Size(200, 13);
            this.gamePatchStatusLabel.TabIndex = 14;
            this.gamePatchStatusLabel.Text = "label1";
            this.gamePatchStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // scPatchStatusLabel
            // 
            this.scPatchStatusLabel.ForeColor = System.Drawing.Color.White;
            this.scPatchStatusLabel.Location = new System.Drawing.Point(37, 149);
            this.scPatchStatusLabel.Name = "scPatchStatusLabel";
            this.scPatchStatusLabel.Size = new System.Drawing.Size(200, 13);
            this.scPatchStatusLabel.TabIndex = 15;
            this.scPatchStatusLabel.Text = "label1";
            this.scPatchStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LauncherForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(416, 396);
            this.ControlBox = false;
            this.Controls.Add(this.scPatchStatusLabel);
            this.Controls.Add(this.gamePatchStatusLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.KEYBOARD);
            this.Controls.Add(this.keyboardComboBox);
            this.Controls.Add(this.LANGUAGE);
            this.Controls.Add(this.languagesComboBox);
            this.Controls.Add(this.readmeButton);
            this.Controls.Add(this.saveFolderButton);
            this.Controls.Add(this.rockstarWebsiteButton);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.quitButton);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.launchGameButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LauncherForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "L.A. Noire";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        
        #region Patch Check Stuffs
        bool patchCheckComplete = false;
        bool patchRequired = false;
        /// <summary>
        /// Only read in launchGameButton_Click, which aborts the thread when it is set.
        /// </summary>
        Thread patchCheckThread = null;

        delegate void SetPatchCheckCallback(string gameText, string scText);
        /// <summary>
        /// Updates the patch labels and re-enables the launch button. From a worker thread it calls
        /// itself through Invoke, which waits on the UI thread, where InvokeRequired is false and
        /// the else branch runs.
        /// </summary>
        void SetPatchCheckStrings(string gameText, string scText)
        {
            if (this.gamePatchStatusLabel.InvokeRequired || this.launchGameButton.InvokeRequired ||
                this.scPatchStatusLabel.InvokeRequired)
            {
                SetPatchCheckCallback d = new SetPatchCheckCallback(SetPatchCheckStrings);
                this.Invoke(d, new object[] { gameText, scText});
            }
            else
            {
                gamePatchStatusLabel.Text = "L.A. Noire: " + gameText;
                scPatchStatusLabel.Text = "Social Club: " + scText;
                this.launchGameButton.Enabled = true;
            }
        }
        #endregion
        private string commandlineArgs;													//any custom commandline options specified in the Options Form
        /// <summary>
        /// Set by CheckRegistry; true when the game registry key is missing, which makes the launch
        /// button run the installer instead of the game.
        /// </summary>
        private bool launchGameButtonInstallsGame;
        /// <summary>
        /// Set only while languagesComboBox_SelectedValueChanged re-localises, so the events it
        /// raises itself return immediately.
        /// </summary>
        private bool suppress;
        /// <summary>
        /// Created once in the constructor over the shared settings and shown again for each
        /// Options click.
        /// </summary>
        private Options optionsForm;
        private System.Windows.Forms.Button launchGameButton;
        private System.Windows.Forms.Button optionsButton;
        private System.Windows.Forms.Button quitButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox languagesComboBox;
        private System.Windows.Forms.Button readmeButton;
        private System.Windows.Forms.Button saveFolderButton;
        private System.Windows.Forms.Button rockstarWebsiteButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label LANGUAGE;
        private System.Windows.Forms.ComboBox keyboardComboBox;
        private System.Windows.Forms.Label KEYBOARD;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label gamePatchStatusLabel;
        private System.Windows.Forms.Label scPatchStatusLabel;
        private System.ComponentModel.IContainer components;
    }
}
