// Starts the game at scene Logo (or the one named) and reads commands from standard input until
// "quit" or the end of input: wait SECONDS, click NAME, press NAME, tap X Y, key Escape,
// gui LABEL, show.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Session.Start(args.Length > 0 ? args[0] : "Logo");
        string line;
        while (!Session.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            if (!Session.Do(line)) Console.WriteLine("? " + line.Trim());
        }
        if (!Session.Quit) UnityEngine.Application.Quit();
        return 0;
    }
}
