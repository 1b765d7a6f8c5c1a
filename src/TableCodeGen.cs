/*
 * Turns CSV text into the source of a serializable class: the first non-blank line names the
 * fields, and every later line votes on each field's type, demoting it from int to float to
 * string.
 */
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Writes the C# source of a row class for a CSV table: one public field per header column, typed
/// int, float or string by what the column's values parse as.
/// </summary>
public static class TableCodeGen
{
    public static string Generate(string csvText, string className)
    {
        // Blank lines are dropped, so a blank first line never becomes the header; text with no
        // non-blank line leaves lines empty and lines[0] throws.
        string[] lines = csvText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');
        StringBuilder code = new StringBuilder();
        code.AppendLine("[System.Serializable]");
        code.AppendLine("public class " + className);
        code.AppendLine("{");
        for (int c = 0; c < header.Length; c++)
        {
            code.AppendLine("    public " + ColumnType(lines, c) + " " + FieldName(header[c]) + ";");
        }
        code.AppendLine("}");
        return code.ToString();
    }

    private static string ColumnType(string[] lines, int column)
    {
        // Example for cells 3, 2.5, x: 3 keeps int, 2.5 fails int and passes float, x fails float
        // and ends the loop at string; a missing cell reads as empty and so forces string.
        string type = lines.Length > 1 ? "int" : "string";
        for (int i = 1; i < lines.Length && type != "string"; i++)
        {
            string[] cells = lines[i].Split(',');
            string cell = column < cells.Length ? cells[column].Trim() : string.Empty;
            if (type == "int" && !int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
            {
                type = "float";
            }
            if (type == "float" && !float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                type = "string";
            }
        }
        return type;
    }

    private static string FieldName(string column)
    {
        StringBuilder name = new StringBuilder();
        foreach (char ch in column.Trim())
        {
            // E.g. "max HP" becomes max_HP, and "2nd" stays 2nd here and gains a leading
            // underscore below.
            name.Append(char.IsLetterOrDigit(ch) ? ch : '_');
        }
        if (name.Length == 0 || char.IsDigit(name[0]))
        {
            name.Insert(0, '_');
        }
        return name.ToString();
    }
}
