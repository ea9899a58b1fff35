// Stand-in for the game's patcher, LANPatcher.exe. The real one checks the publisher's server for
// updates, which is not rebuilt here; this one only does what the patcher does once its check is
// done: it starts the launcher from its own folder with -SkipPatchCheck.
using System.Diagnostics;
using System.IO;

static class Program
{
    static void Main()
    {
        string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        var start = new ProcessStartInfo(Path.Combine(folder, "LANLauncher.exe"), "-SkipPatchCheck");
        start.UseShellExecute = false;
        start.WorkingDirectory = folder;
        Process.Start(start);
    }
}
