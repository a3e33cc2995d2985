/*
 * Reads one level's settings and grid from a text file into a LevelProfile, with Load doing all
 * the parsing and Count telling how many level files exist. Load reads the lines once: before
 * "grid:" each line is key=value and sets a field, and after it each line is a row of cells. The
 * rows are then flipped so y counts from the bottom.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// One level read from Data/Levels/&lt;level&gt;.txt: key=value lines, then "grid:" and one line of
/// cells per row, top row first. Cells are space separated; see FieldAssistant.CreateField.
/// </summary>
public class LevelProfile {

	/// <summary>
	/// Load never sets this; callers assign its result here.
	/// </summary>
	public static LevelProfile main;

	public int level = 1;
	public int width;
	public int height;
	public int chipCount = 4;
	public int moveCount = 20;
	public int duraction = 60;
	public Limitation limitation = Limitation.Moves;
	public FieldTarget target = FieldTarget.Score;
	public int firstStarScore = 100;
	public int secondStarScore = 200;
	public int thirdStarScore = 300;
	public int targetSugarDropsCount;
	public int stonesAtStartCount;
	/// <summary>Chips of each colour to clear for a Color target.</summary>
	public int[] countOfEachTargetCount = new int[10];
	/// <summary>Cell codes by [x, y], y = 0 being the bottom row.</summary>
	public string[,] cells;

	static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Data", "Levels"); } }

	public static int Count {
		// Counts every .txt file in the folder; with no folder, the count is 0.
		get { return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.txt").Length : 0; }
	}

	public static LevelProfile Load (int level) {
		string path = Path.Combine(Folder, level + ".txt");
		// A missing file gives null, not an empty profile.
		if (!File.Exists(path)) return null;
		LevelProfile p = new LevelProfile();
		p.level = level;
		List<string[]> rows = new List<string[]>();
		bool grid = false;
		foreach (string raw in File.ReadAllLines(path)) {
			string line = raw.Trim();
			// Blank lines and lines starting with // are skipped in both sections.
			if (line.Length == 0 || line.StartsWith("//")) continue;
			if (grid) { rows.Add(line.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries)); continue; }
			if (line == "grid:") { grid = true; continue; }
			int eq = line.IndexOf('=');
			// A line with no '=' gives eq of -1, and Substring then throws; unknown keys fall
			// through the switch and are ignored.
			string key = line.Substring(0, eq).Trim(), val = line.Substring(eq + 1).Trim();
			switch (key) {
			case "level": p.level = int.Parse(val); break;
			case "chipCount": p.chipCount = int.Parse(val); break;
			case "moveCount": p.moveCount = int.Parse(val); break;
			case "duraction": p.duraction = int.Parse(val); break;
			case "limitation": p.limitation = (Limitation) Enum.Parse(typeof(Limitation), val); break;
			case "target": p.target = (FieldTarget) Enum.Parse(typeof(FieldTarget), val); break;
			case "firstStarScore": p.firstStarScore = int.Parse(val); break;
			case "secondStarScore": p.secondStarScore = int.Parse(val); break;
			case "thirdStarScore": p.thirdStarScore = int.Parse(val); break;
			case "targetSugarDropsCount": p.targetSugarDropsCount = int.Parse(val); break;
			case "colors":
				string[] c = val.Split(',');
				// "colors=3,0,5" sets the counts for colours 0 to 2 only; more than ten entries
				// run past the array.
				for (int i = 0; i < c.Length; i++) p.countOfEachTargetCount[i] = int.Parse(c[i]);
				break;
			}
		}
		p.height = rows.Count;
		// The first row fixes the width; a file without grid rows throws here.
		p.width = rows[0].Length;
		p.cells = new string[p.width, p.height];
		for (int y = 0; y < p.height; y++)
			for (int x = 0; x < p.width; x++) {
				// File rows run top first, so with 3 rows, y = 0 reads rows[2], the last line.
				p.cells[x, y] = rows[p.height - 1 - y][x];
				if (p.cells[x, y][0] == 'o') p.stonesAtStartCount++;
			}
		return p;
	}
}
