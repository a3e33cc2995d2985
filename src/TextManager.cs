using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's strings, read once from Data/Texts/en.txt ("key=value" lines, "\n" for a line break).
/// </summary>
public static class TextManager {

	static Dictionary<string, string> texts;

	public static Dictionary<string, string> translate {
		get {
			if (texts == null) Load(Path.Combine(AppContext.BaseDirectory, "Data", "Texts", "en.txt"));
			return texts;
		}
	}

	public static void Load(string path) {
		texts = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(path)) {
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("#")) continue;
			texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
		}
	}
}
