// Stand-in for the LANRIDOR SDK: Flurry analytics (prints each event) and the cloud of balance books. The cloud's place on
// this machine is the folder named by LANRIDOR_CLOUD; a book is a folder named by its id, one CSV file a sheet, its first
// row naming the fields. Where the cloud can't be reached, the game's own copy is read: Books/<id>/ beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

public class LANRIDORFlurry
{
	public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

	public void pSetEventKeyVal(string key, string value)
	{
		Console.WriteLine("[analytics] " + key + ": " + value);
	}
}

public static class LANRIDORCloud
{
	static readonly Dictionary<string, string> books = new Dictionary<string, string>();

	// onLoad(id, true) when the book came from the cloud, (id, false) when from the local copy; on a later frame.
	public static void FetchBook(string id, Action<string, bool> onLoad)
	{
		string cloud = Environment.GetEnvironmentVariable("LANRIDOR_CLOUD");
		bool reached = !string.IsNullOrEmpty(cloud) && Directory.Exists(Path.Combine(cloud, id));
		books[id] = reached ? Path.Combine(cloud, id) : Path.Combine(AppContext.BaseDirectory, "Books", id);
		SdkAnswer.Later(delegate
		{
			onLoad(id, reached);
		});
	}

	// The sheet's rows, each column put into T's public field of that name; null where the sheet has no file.
	public static T[] ReadSheet<T>(string id, string sheet) where T : new()
	{
		string file = Path.Combine(books[id], sheet + ".csv");
		if (!File.Exists(file))
		{
			return null;
		}
		string[] lines = File.ReadAllLines(file);
		string[] fields = lines[0].Split(',');
		T[] rows = new T[lines.Length - 1];
		for (int i = 0; i < rows.Length; i++)
		{
			string[] cells = lines[i + 1].Split(',');
			rows[i] = new T();
			for (int j = 0; j < fields.Length; j++)
			{
				FieldInfo field = typeof(T).GetField(fields[j].Trim());
				field?.SetValue(rows[i], Convert.ChangeType(cells[j].Trim(), field.FieldType, CultureInfo.InvariantCulture));
			}
		}
		return rows;
	}
}
