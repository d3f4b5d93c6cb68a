// Starts the game server stand-in (Server.cs) and runs until the process is stopped.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		/// <summary>Port: the first argument, else env GANGWAR_SERVER_PORT, else 8642.</summary>
		public static void Main (string[] args)
		{
			string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GANGWAR_SERVER_PORT");
			Server server = Server.Start(string.IsNullOrEmpty(port) ? 8642 : int.Parse(port));
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
