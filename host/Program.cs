// The start: plays the part of Unity's player. Reads commands from standard input between frames.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        GameHost.Options options = new GameHost.Options();
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--scene": options.Scene = args[++i]; break;
                case "--fast": options.Fast = true; break;
                case "--seed": options.Seed = int.Parse(args[++i]); break;
                case "--data": options.DataDir = args[++i]; break;
                case "--ad-server": options.AdServer = args[++i]; break;
                default:
                    Console.Error.WriteLine("usage: host [--scene NAME] [--fast] [--seed N] [--data DIR] [--ad-server URL]");
                    return;
            }
        }

        // Lines typed, then null at the end of input.
        BlockingCollection<string> input = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                input.Add(line);
            input.Add(null);
        });
        reader.IsBackground = true;
        reader.Start();

        GameHost.Start(options);
        while (true)
        {
            string line;
            // Fast: game time only moves on commands, so wait for the next one; else keep stepping.
            if (options.Fast)
                line = input.Take();
            else if (!input.TryTake(out line))
            {
                GameHost.Frame();
                continue;
            }
            if (line == null || line.Trim() == "quit")
                break;
            try
            {
                GameHost.Execute(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.Out.WriteLine("bad number in: " + line);
            }
        }
    }
}
