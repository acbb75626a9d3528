using UnityEngine;
using System.Collections;
using System.Text;

// Splits one line of a CSV file into its fields.
public class CSVParser
{
	// Fields are separated by commas. A field in double quotes may hold commas,
	// and "" inside it stands for one ". Empty fields are kept as "".
	public static ArrayList ParseLine(string line)
	{
		ArrayList fields = new ArrayList();
		if (line == null)
		{
			return fields;
		}

		StringBuilder field = new StringBuilder();
		bool inQuotes = false;
		int i = 0;
		while (i < line.Length)
		{
			char c = line[i];
			if (inQuotes)
			{
				if (c == '"')
				{
					if (i + 1 < line.Length && line[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						inQuotes = false;
					}
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				// A quote opens quoted mode anywhere in a field, not only at its start, and the
				// quote itself is dropped.
				inQuotes = true;
			}
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else if (c != '\r')
			{
				// Carriage returns outside quotes never get here, so CRLF lines parse the same as
				// LF lines.
				field.Append(c);
			}
			i++;
		}
		// The last field is always added, so "" gives one empty field and "a," gives two.
		fields.Add(field.ToString());
		return fields;
	}
}
