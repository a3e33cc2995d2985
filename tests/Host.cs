using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Runs the start (host/) as its own process with typed commands and returns what it printed.
/// </summary>
public static class Host
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	}

	/// <summary>
	/// A prefs file holding this progress ("best;stars;unlocked" per level, "|" between, the rest locked) and these
	/// saved lines ("s|i key value").
	/// </summary>
	public static string SavedPrefs(string levels, params string[] lines)
	{
		string[] l = levels.Split('|');
		string f = NewPrefs();
		File.WriteAllText(f, "s\tlevels\t" + string.Join("\\n", l.Concat(Enumerable.Repeat("-1;-1;0", LevelProfile.Count - l.Length)))
			+ "\ni\tlastMaxLevels\t" + LevelProfile.Count + "\n" + string.Concat(lines.Select(s => s.Replace(' ', '\t') + "\n")));
		return f;
	}

	/// <summary>
	/// The output of a run that threw nothing.
	/// </summary>
	public static string Run(string args, params string[] commands)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " " + args) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory,
		};
		using (Process p = Process.Start(psi)) {
			var err = p.StandardError.ReadToEndAsync();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			p.StandardInput.WriteLine("quit");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			output += err.Result;
			Assert.DoesNotContain("Exception", output);
			return output;
		}
	}

	/// <summary>
	/// The screens printed, in order, each from its "scene" line.
	/// </summary>
	public static string[] Screens(string output)
	{
		return output.Split("scene ").Skip(1).Select(s => "scene " + s).ToArray();
	}
}
