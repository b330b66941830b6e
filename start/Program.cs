/*
 * Reads the flags, starts the shell with the save folder and platform flag, and prints the save
 * folder. It then echoes and runs each stdin line, printing the shell's output, until a blank line
 * or end of input.
 */
using System;

// dotnet run --project start [-- --save DIR] [--android]: builds the menu scene and runs typed commands from stdin.
public static class Program
{
    public static int Main(string[] args)
    {
        string save = null;
        bool android = false;
        // A trailing --save with no folder after it, or any other argument, prints the usage and
        // exits with code 2.
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else if (args[i] == "--android") android = true;
            else { Console.Error.WriteLine("usage: start [--save DIR] [--android]"); return 2; }
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Shell.Start(save, android);
        Console.WriteLine("save folder: " + UnityEngine.Application.persistentDataPath);
        string line;
        while (!string.IsNullOrWhiteSpace(line = Console.ReadLine()))
        {
            Console.WriteLine("> " + line.Trim());
            Console.Write(Shell.Run(line));
        }
        return 0;
    }
}
