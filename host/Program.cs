// The console host: plays the game from commands on standard input or in a file.
// Usage: dotnet run --project host [-- [--scene Home] [COMMAND_FILE]]
using System;
using System.IO;

namespace GameHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string scene = null;
            TextReader input = Console.In;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length)
                    scene = args[++i];
                else
                    input = new StreamReader(args[i]);
            }

            // Only the prototype's menu, which nothing in the game loads, starts elsewhere than "StartHere!!!".
            if (scene != null && scene != "Home")
            {
                Console.Error.WriteLine("--scene takes only Home");
                return;
            }
            HostSession session = HostSession.Start(null, scene);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                Console.Write(session.Run(line));
                if (line.Trim() == "quit")
                    break;
            }
        }
    }
}
