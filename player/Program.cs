/*
 * Starts the game as the Unity player would and reads commands from standard input, one a line.
 * Options: --data DIR (Application.persistentDataPath, default player-data/), --web URL (where
 * every web address of the game points, default http://127.0.0.1:8080).
 */
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "player-data", web = "http://127.0.0.1:8080";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--web") web = args[i + 1];
            else { Console.WriteLine("unknown option " + args[i] + " (--data DIR, --web URL)"); return 2; }
        }
        var game = new Game(System.IO.Path.GetFullPath(data), web);
        game.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!game.Execute(line)) break;
        }
        return 0;
    }
}
