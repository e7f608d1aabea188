// Stand-in for the LANRIDOR cloud sheet service: reads each sheet from a CSV file on disk.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

public static class LANRIDORCloud
{
	// <folder>/<sheetId>/<sheetName>.csv, the folder from LANRIDOR_SHEETS or else Sheets beside the program.
	// The header row names T's public fields; null when the sheet is not there.
	public static List<T> ReadSheet<T>(string sheetId, string sheetName)
	{
		string folder = Environment.GetEnvironmentVariable("LANRIDOR_SHEETS");
		if (string.IsNullOrEmpty(folder))
			folder = Path.Combine(AppContext.BaseDirectory, "Sheets");
		string path = Path.Combine(folder, sheetId, sheetName + ".csv");
		if (!File.Exists(path))
			return null;

		var lines = new List<string>(File.ReadAllLines(path));
		lines.RemoveAll(string.IsNullOrWhiteSpace);
		var result = new List<T>();
		if (lines.Count == 0)
			return result;

		var fields = new List<FieldInfo>();
		foreach (string column in Split(lines[0]))
			fields.Add(typeof(T).GetField(column.Trim(), BindingFlags.Public | BindingFlags.Instance));

		for (int i = 1; i < lines.Count; i++)
		{
			T row = Activator.CreateInstance<T>();
			List<string> cells = Split(lines[i]);
			for (int c = 0; c < fields.Count && c < cells.Count; c++)
			{
				// Unknown columns and empty cells leave the field as it is.
				if (fields[c] == null || (cells[c].Length == 0 && fields[c].FieldType != typeof(string)))
					continue;
				fields[c].SetValue(row, Convert.ChangeType(cells[c].Trim(), fields[c].FieldType, CultureInfo.InvariantCulture));
			}
			result.Add(row);
		}
		return result;
	}

	// One CSV line into cells; quoted cells may hold commas and doubled quotes.
	static List<string> Split(string line)
	{
		var cells = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char ch = line[i];
			if (quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"')
				cell.Append(line[++i]);
			else if (ch == '"')
				quoted = !quoted;
			else if (ch == ',' && !quoted)
			{
				cells.Add(cell.ToString());
				cell.Clear();
			}
			else
				cell.Append(ch);
		}
		cells.Add(cell.ToString());
		return cells;
	}
}
