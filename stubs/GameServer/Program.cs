// Stands in for the game's server: runs the Server on 127.0.0.1 until the process is stopped.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if(args.Length != 2 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer PORT CONTENT_FOLDER");
				return 2;
			}
			Server server = new Server(port, args[1]);
			server.Start();
			Console.WriteLine("GameServer: http://127.0.0.1:" + port + "/ serving " + args[1]);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
