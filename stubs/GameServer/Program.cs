// Stand-in for the game's server: the start. It reads its settings, loads the tables from the data folder and
// listens for the game on a port.
//   dotnet run --project stubs/GameServer [port] [data folder] [closed]
// The port is the first argument, else the environment variable GAME_SERVER_PORT, else 47000 (data/'s server
// list points the game at 127.0.0.1:47000). The data folder is the second argument, else GAME_DATA_PATH, else
// the repo's data/. "closed" as the third argument starts a server under maintenance, which refuses every request
// (Fail ServerOffline).
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using CYMEZO.Game;

namespace GameServer
{
    public static class Program
    {
        public const int DEFAULT_PORT = 47000;

        public static int Main(string[] args)
        {
            string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(portText) ? DEFAULT_PORT : int.Parse(portText);
            string data = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (string.IsNullOrEmpty(data))
            {
                data = Path.Combine(RepoDir(), "data");
            }

            Tables.Load(Path.Combine(data, "StreamingAssets"));
            // The exp tables the rules read (GetLevelExp), as the game's start fills them (GameClient.Initialize).
            Calculation.Instance().Initialize();
            World.Initialize();

            Server server = new Server(port);
            server.Closed = args.Length > 2 && args[2] == "closed";
            server.Start();
            Console.WriteLine("GameServer: listening on port " + port + ", tables from " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// The repo's folder, from where this file lies (stubs/GameServer/Program.cs).
        /// </summary>
        static string RepoDir([CallerFilePath] string file = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
        }
    }
}
