// Stand-in for the game. It prints the arguments and working folder it was started with, writes
// them to arguments.txt in that folder, and keeps running for five seconds: through its native
// twin (Running.c) where one is built beside it, so that the host names the process as the game.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        string text = "Arguments: " + string.Join(" ", args) + Environment.NewLine
            + "Working folder: " + Environment.CurrentDirectory + Environment.NewLine;
        Console.Write(text);
        File.WriteAllText("arguments.txt", text);
        string twin = Path.ChangeExtension(typeof(Program).Assembly.Location, null);
        if (File.Exists(twin))
            Process.Start(new ProcessStartInfo(twin) { UseShellExecute = false }).WaitForExit();
        else
            Thread.Sleep(5000);
    }
}
