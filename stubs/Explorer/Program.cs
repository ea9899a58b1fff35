// Stand-in for Windows Explorer, explorer.exe: it prints the folder it was asked to open.
using System;

static class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("Open folder: " + string.Join(" ", args));
    }
}
