using System;
using System.IO;

/// <summary>
/// Starts the game: builds the scene, then reads commands from standard input, one a line, until
/// quit or the end of input. --data DIR picks the save folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bike-racing-example");
        int at = Array.IndexOf(args, "--data");
        if (at >= 0 && at + 1 < args.Length)
            dataDir = args[at + 1];

        BikeScene scene = BikeScene.Build(dataDir);
        Console.WriteLine("scene loaded; save data in " + Path.GetFullPath(dataDir));
        string line;
        while ((line = Console.ReadLine()) != null && scene.Run(line))
        {
        }
    }
}
