// Stand-in for the game's server: console entry. Starts the listener on 127.0.0.1 at the port given as the first
// argument (default 8080) and runs until Enter is pressed.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
            Console.WriteLine("stand-in game server at " + server.Url);
            Console.ReadLine();
            server.Stop();
        }
    }
}
