// The game server stand-in on its own: `dotnet run --project stubs/GameServer` listens on 127.0.0.1 at the
// port named by the setting GAME_SERVER_PORT (default 8080) until stopped.
using System;
using System.Threading;

static class Program
{
	static void Main()
	{
		string setting = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		var server = new GameServer(string.IsNullOrEmpty(setting) ? 8080 : int.Parse(setting));
		server.Start();
		Console.WriteLine("game server stand-in on " + server.Host);
		Thread.Sleep(Timeout.Infinite);
	}
}
