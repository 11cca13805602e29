using System.Collections.Generic;

/// <summary>
/// String helpers. joinStringByCommas and splitStringByCommas undo each other for values that
/// hold no commas.
/// </summary>
public static class StringUtils
{
    /// <summary>
    /// Null or no values give an empty string.
    /// </summary>
    public static string joinStringByCommas(string[] values)
    {
        if (null == values)
        {
            return string.Empty;
        }
        return string.Join(",", values);
    }

    /// <summary>
    /// An empty or null string gives no values.
    /// </summary>
    public static string[] splitStringByCommas(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return new string[0];
        }
        return value.Split(',');
    }

    /// <summary>
    /// Breaks the text into lines of at most maxChars characters, between words where it can;
    /// a word longer than a line is cut. Line breaks in the text are kept.
    /// </summary>
    public static string[] splitStringByMaxChars(string value, int maxChars)
    {
        List<string> lines = new List<string>();
        if (null == value)
        {
            return lines.ToArray();
        }

        foreach (string paragraph in value.Split('\n'))
        {
            string line = string.Empty;
            foreach (string word in paragraph.Split(' '))
            {
                string rest = word;
                while (rest.Length > maxChars && maxChars > 0)
                {
                    if (line.Length > 0)
                    {
                        lines.Add(line);
                        line = string.Empty;
                    }
                    lines.Add(rest.Substring(0, maxChars));
                    rest = rest.Substring(maxChars);
                }

                if (line.Length == 0)
                {
                    line = rest;
                }
                else if (line.Length + 1 + rest.Length <= maxChars)
                {
                    line += " " + rest;
                }
                else
                {
                    lines.Add(line);
                    line = rest;
                }
            }
            lines.Add(line);
        }
        return lines.ToArray();
    }
}
