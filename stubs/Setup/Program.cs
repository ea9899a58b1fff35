// Stand-in for the game's installer, setup.exe. It installs nothing: it records its own folder as
// the install folder under the first registry key that the launcher reads, and creates the Managed
// DirectX folder that a game installer puts in place with the DirectX runtime.
using System;
using System.IO;
using Microsoft.Win32;

static class Program
{
    static void Main()
    {
        string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\Wow6432Node\\Rockstar Games\\L.A. Noire"))
            key.SetValue("InstallDir", folder);
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\Microsoft.NET\DirectX for Managed Code");
        Console.WriteLine("InstallDir: " + folder);
    }
}
