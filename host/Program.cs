using System;

namespace Orx.Host
{
    /// <summary>
    /// The start: loads the data and the storage named by the arguments, then reads one command a
    /// line from standard input until "quit".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Orx.Host <data folder> <storage folder> [language]");
                return 2;
            }

            var session = new HostSession(args[0], args[1], Console.Out);
            session.Start(args.Length > 2 ? args[2] : "en");
            Console.Out.Write("> ");
            string line;
            while ((line = Console.In.ReadLine()) != null && session.Execute(line))
            {
                Console.Out.Write("> ");
            }

            return 0;
        }
    }
}
