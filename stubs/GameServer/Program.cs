// Stand-in for the game server: runs Server on 127.0.0.1 until standard input closes or Ctrl-C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		/// <summary>Arguments: [--port N] [--version X] [--force] (X is the newest app version; --force makes the update required).</summary>
		public static void Main(string[] args)
		{
			int port = 0;
			string version = null;
			bool force = false;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
				else if (args[i] == "--version" && i + 1 < args.Length) version = args[++i];
				else if (args[i] == "--force") force = true;
			}
			Server server = Server.Start(port);
			server.LatestVersion = version;
			server.ForceUpdate = force;
			server.Log = Console.WriteLine;
			Console.WriteLine(server.Url);
			ManualResetEventSlim done = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
			done.Wait();
			server.Stop();
		}
	}
}
