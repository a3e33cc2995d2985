using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the start (host/) as its own process with typed commands and returns what it printed.
/// </summary>
public static class Host
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	}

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
			return output + err.Result;
		}
	}
}
