// Stand-in for the Android host: the program's start. Plays the phone for the app: starts it, prints each screen as
// text and reads the user's commands, one a line, from standard input (a file of commands replays a session).
using System;
using System.IO;

namespace MiteDex.Host
{
    public static class Program
    {
        /// <summary>
        /// MiteDex.Host [script]: reads commands from the script file, else from standard
        /// input, until `quit` or the end. The environment (MITEDEX_SERVER and the like) passes through to the app.
        /// </summary>
        public static int Main(string[] args)
        {
            TextReader input = Console.In;
            var echo = Console.IsInputRedirected;
            using var session = new HostSession();
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "-h" || args[i] == "--help")
                {
                    Console.WriteLine("MiteDex.Host [script]\ncommands: " + HostSession.Help);
                    return 0;
                }
                else
                {
                    input = File.OpenText(args[i]);
                    echo = true;
                }
            }
            Console.WriteLine(session.Start());
            string line;
            while (!session.Ended && (echo || Prompt()) && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (echo)
                    Console.WriteLine("> " + line);
                if (line.StartsWith("#"))
                    continue;
                var screen = session.Run(line);
                if (screen.Length > 0)
                    Console.WriteLine(screen);
                Console.WriteLine();
            }
            return session.Errors.Count == 0 ? 0 : 1;
        }

        private static bool Prompt()
        {
            Console.Write("> ");
            return true;
        }
    }
}
