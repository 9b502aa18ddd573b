/*
 * Turns one semicolon-separated string into a ConfigEntry. The first name=value pair becomes Key
 * and Text. Any pair whose lowercased name matches one of three decoded names fills Description,
 * Timestamp or Category.
 */
using System;
using System.Text.RegularExpressions;

internal class ConfigEntry {
  public string Key;
  public string Text;
  public DateTime Timestamp;
  public string Category;
  public string Description;
  public static ConfigEntry Parse(string c) {
    string[] l;
    ConfigEntry d = new ConfigEntry();
    string[] i = c.Split(';');
    foreach (string s in i) {
      l = s.Trim().Split('=');
      l[0] = l[0].ToLower();
      if (l[0].Equals(StringXorCodec.ApplyXor("", 58883))) {
        // Description is split from the untrimmed segment, so spaces after '=' are kept.
        d.Description = s.Split('=')[1];
      } else if (l[0].Equals(StringXorCodec.ApplyXor("", 62369))) {
        string t = l[1];
        t = Regex.Replace(t, "'", StringXorCodec.ApplyXor("", 60075), RegexOptions.IgnoreCase);
        d.Timestamp = Convert.ToDateTime(t);
      } else if (l[0].Equals(StringXorCodec.ApplyXor("", 59577))) {
        d.Category = l[1];
      }
    }

    // The first segment must contain '=', or reading index 1 throws IndexOutOfRangeException.
    i[0] = i[0].Trim();
    d.Key = i[0].Split('=')[0];
    d.Text = i[0].Split('=')[1];
    return d;
  }
}
