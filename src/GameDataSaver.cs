using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

// Stores arrays and vectors as one PlayerPrefs string each, under exactly the given key.
// Numbers are written in the invariant culture, so a save reads back the same in any language.
public static class GameDataSaver
{
	// int arrays: "1,2,3"
	public static void WriteIntArray(string key, int[] values)
	{
		StringBuilder sb = new StringBuilder();
		if (values != null)
		{
			for (int i = 0; i < values.Length; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append(values[i].ToString(CultureInfo.InvariantCulture));
			}
		}
		PlayerPrefs.SetString(key, sb.ToString());
	}

	// an empty array for a missing key or an empty string
	public static int[] ReadIntArray(string key)
	{
		List<int> values = new List<int>();
		string s = PlayerPrefs.GetString(key);
		if (s != null && s.Length > 0)
		{
			foreach (string part in s.Split(','))
			{
				int v;
				// Parts that do not parse are dropped, so "1,,x,3" reads back as [1, 3] and later
				// indexes shift.
				if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				{
					values.Add(v);
				}
			}
		}
		return values.ToArray();
	}

	// string arrays: every element ends with ';', and '\' and ';' inside it are escaped with '\'
	// (names are keyboard text and may hold any character)
	public static void WriteStringArray(string key, string[] values)
	{
		StringBuilder sb = new StringBuilder();
		if (values != null)
		{
			foreach (string value in values)
			{
				// A null element is written as just ';' and reads back as an empty string, not
				// null.
				if (value != null)
				{
					foreach (char c in value)
					{
						if (c == '\\' || c == ';')
						{
							sb.Append('\\');
						}
						sb.Append(c);
					}
				}
				sb.Append(';');
			}
		}
		PlayerPrefs.SetString(key, sb.ToString());
	}

	// an empty array for a missing key or an empty string
	public static string[] ReadStringArray(string key)
	{
		List<string> values = new List<string>();
		string s = PlayerPrefs.GetString(key);
		if (s != null && s.Length > 0)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// A '\' escapes the next character whatever it is; a lone '\' at the very end is
				// kept as it is.
				if (c == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i]);
				}
				else if (c == ';')
				{
					values.Add(sb.ToString());
					sb.Length = 0;
				}
				else
				{
					sb.Append(c);
				}
			}
			// Text after the last ';' still counts as an element; for example "a\;b;;x" reads as
			// ["a;b", "", "x"].
			if (sb.Length > 0)
			{
				values.Add(sb.ToString());
			}
		}
		return values.ToArray();
	}

	// vectors: "x,y,z", each float written so that it reads back exactly
	public static void WriteVector3(string key, Vector3 v)
	{
		PlayerPrefs.SetString(key,
			v.x.ToString("R", CultureInfo.InvariantCulture) + "," +
			v.y.ToString("R", CultureInfo.InvariantCulture) + "," +
			v.z.ToString("R", CultureInfo.InvariantCulture));
	}

	// Vector3.zero for an empty or unreadable string; a missing component is 0
	public static Vector3 ParseVector3(string s)
	{
		float[] xyz = new float[3];
		if (s != null && s.Length > 0)
		{
			string[] parts = s.Split(',');
			// Parts past the third are ignored: "1,2,3,4" gives (1, 2, 3).
			for (int i = 0; i < parts.Length && i < 3; i++)
			{
				float f;
				if (float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				{
					xyz[i] = f;
				}
			}
		}
		return new Vector3(xyz[0], xyz[1], xyz[2]);
	}
}
