using System;

/// <summary>Plays the game from typed commands, one a line on standard input (see README).</summary>
static class Program
{
    static void Main(string[] args)
    {
        Commands.Start(args.Length > 0 ? args[0] : System.IO.Path.Combine(Environment.CurrentDirectory, "save"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var output = Commands.Run(line);
            if (output.Length > 0) Console.Write(output.EndsWith("\n") ? output : output + "\n");
        }
        Commands.Quit();
    }
}
