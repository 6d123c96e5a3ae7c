using System;

public static class Program
{
    public static void Main()
    {
        Launcher.Start();
        Console.WriteLine("Ready. Commands: click NAME, hold NAME SECONDS, drag NAME onto ONTO, hover NAME, leave NAME, wait SECONDS, show, quit");
        Launcher.Run(Console.In, Console.Out);
    }
}
