using System;
using System.IO;

/// <summary>
/// The start: builds the scenes, begins at the main menu and reads one command a line until
/// `quit` or the end of input. Usage: dotnet run --project example [-- DATA_FOLDER [SEED]]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data");
        int? seed = args.Length > 1 ? int.Parse(args[1]) : (int?)null;
        var host = new Host(data, seed);
        Console.WriteLine("Scene " + host.SceneName + ". Commands: tap NAME, drag X Y, release, click X Y, hold NAME, up NAME, wait SECONDS, look, quit.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line)) break;
        }
        host.Close();
    }
}
