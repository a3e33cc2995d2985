using System.Collections.Generic;

/// <summary>
/// Reads comma separated text whose first line names the columns. Values that parse as int or
/// float are stored as such, others as strings.
/// </summary>
public static class CSVReader {

	public static List<Dictionary<string, object>> Read(string text) {
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		string[] lines = text.Replace("\r", "").Split('\n');
		if (lines.Length < 2) return rows;
		string[] header = lines[0].Split(',');
		for (int i = 1; i < lines.Length; i++) {
			if (lines[i].Trim().Length == 0) continue;
			string[] values = lines[i].Split(',');
			Dictionary<string, object> row = new Dictionary<string, object>();
			for (int j = 0; j < header.Length && j < values.Length; j++) {
				string v = values[j].Trim().Trim('"');
				int n;
				float f;
				if (int.TryParse(v, out n)) row[header[j].Trim()] = n;
				else if (float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) row[header[j].Trim()] = f;
				else row[header[j].Trim()] = v;
			}
			rows.Add(row);
		}
		return rows;
	}
}
