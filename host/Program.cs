using System;

/// <summary>
/// The start: reads the options, registers the scenes, loads the launch scene and runs typed commands from standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		GameHost.Start(GameHost.Options.Parse(args));
		string line;
		while ((line = Console.ReadLine()) != null) {
			string answer = GameHost.Do(line);
			if (answer == null) break;
			if (answer.Length > 0) Console.WriteLine(answer);
		}
		GameHost.Stop();
		return 0;
	}
}
