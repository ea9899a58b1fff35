/*
 * Application entry point that allows one running instance per machine through a named global
 * mutex, then picks a form from the first argument or starts the patcher executable when no
 * argument is given.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace LANLauncher
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string appGuid = "{BB70E2F6-D6D4-4bc2-AC34-E63D84FE43E7}";
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, "Global\\" + appGuid))
            {
                // A zero timeout makes this a non-blocking check, so a second instance exits at
                // once instead of waiting.
                if (!mutex.WaitOne(0, false))
                {
                    // Another instance is already running
                    return;
                }

                if (args.Length >= 1)
                {
                    string command = args[0];
                    if (command == "-SplashScreen")
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        // This path reads args[1] as the message, so it needs a second argument.
                        Application.Run(new SplashScreen(args[1]));
                    }
                    else if (command == "-SkipPatchCheck")
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new LauncherForm());
                    }
                }
                else
                {
                    // With no arguments, the patcher is launched through the shell and this
                    // process ends without showing a form.
                    var startInfo = new ProcessStartInfo();
                    startInfo.UseShellExecute = true;
                    startInfo.FileName = "LANPatcher.exe";
                    Process.Start(startInfo);
                }
            }
        }
    }
}
