// Stand-in for the game, LANoire.exe. It prints the arguments and working folder it was started
// with, writes them to LANoire.txt in that folder, and keeps running for a few seconds.
using System;
using System.IO;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        string text = "Arguments: " + string.Join(" ", args) + Environment.NewLine
            + "Working folder: " + Environment.CurrentDirectory + Environment.NewLine;
        Console.Write(text);
        File.WriteAllText("LANoire.txt", text);
        Thread.Sleep(5000);
    }
}
