using System;

// dotnet run --project start [-- --save DIR]: builds the menu scene and runs typed commands from stdin.
public static class Program
{
    public static int Main(string[] args)
    {
        string save = null;
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else { Console.Error.WriteLine("usage: start [--save DIR]"); return 2; }
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Shell.Start(save);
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
