/*
 * Shows a splash image with a localised message and closes itself once no LANoire process is
 * running or one has created a main window. The constructor loads the language setting, sets the
 * localiser's shared language, and then starts a polling thread. That thread calls
 * CloseSplashScreen, which moves the close onto the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace LANLauncher
{
    public partial class SplashScreen : Form
    {
        delegate void CloseCallback();

        public SplashScreen(string _message)
        {
            InitializeComponent();
            String Language = "";
            Language = "ENG";
            // Registers the Language setting before loading the file; an unrecognised stored value
            // leaves the code as ENG.
            settings.AddSetting("Language", Language, null, null);

            settings.LoadFromFile();
            Setting language = settings.GetSetting("Language");
            if (language.Value == "English")
            {
                Language = "ENG";
            }
            else if (language.Value == "French")
            {
                Language = "FRA";
            }
            else if (language.Value == "Italian")
            {
                Language = "ITA";
            }
            else if (language.Value == "German")
            {
                Language = "DEU";
            }
            else if (language.Value == "Spanish")
            {
                Language = "ESP";
            }

            StringLocaliser.language = Language;
            splashScreenMessage.Text = StringLocaliser.LocaliseString(_message, false);
            TopMost = true;

            // Polls every 50 ms; the loop ends when no LANoire process is found or any of them has
            // a nonzero main window handle.
            ThreadStart processThreadStart = delegate
            {
                bool searchLANoire = true;
                while (searchLANoire)
                {
                    Process[] LANoireProcesses = Process.GetProcessesByName("LANoire");
                    if (LANoireProcesses.Length < 1)
                    {
                        CloseSplashScreen();
                        searchLANoire = false;
                    }

                    foreach (Process process in LANoireProcesses)
                    {
                        if ((int)process.MainWindowHandle != 0)
                        {
                            CloseSplashScreen();
                            searchLANoire = false;
                        }
                        // Each Process object is disposed after its window handle is read.
                        process.Dispose();
                    }

                    Thread.Sleep(50);
                }
            };

            Thread t = new Thread(processThreadStart);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        private void CloseSplashScreen()
        {
            // Called from the polling thread, so the call is routed through Invoke to close the
            // form on the thread that created it.
            if (this.InvokeRequired)
            {
                CloseCallback d = new CloseCallback(CloseSplashScreen);
                this.Invoke(d);
            }
            else
            {
                this.Close();
            }
        }
        private Settings settings = new Settings();
    }
}
