// Starts the stand-in game server by hand: `dotnet run --project stubs/GameServer -- PORT`.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: GameServer PORT");
                return 1;
            }
            LTGameServer server = new LTGameServer(port);
            server.Start();
            Console.WriteLine("[GameServer] listening on 127.0.0.1:" + server.port + ", Ctrl+C stops");
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
