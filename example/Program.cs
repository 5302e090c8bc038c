// Starts the game in the console host: the scene named on the command line (default Loading), then
// one player action a line from standard input until it ends.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "Loading");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try { Host.Do(line); }
			catch (Exception e) { Console.WriteLine(e.Message); }
		}
	}
}
