/*
 * Stores ConfigEntry objects keyed by Key. Load fills the dictionary from a comma-separated
 * string, and ToString writes the entries back out as Key=Text pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

internal class CookieJar : Dictionary<string, ConfigEntry> {
  public void Load(string c) {
    if (c.Contains("''")) c = Regex.Replace(c, "''", "'", RegexOptions.IgnoreCase);

    string[] l = c.Split(',');

    int s = 0;
    ConfigEntry t = null;

    for ( ; s < l.Length; s++) {
      t = ConfigEntry.Parse(l[s]);
      // The indexer lets a repeated key replace the earlier entry instead of throwing.
      base[t.Key] = t;
    }
  }

  public override string ToString() {
    if (Count == 0)
      return null;

    StringBuilder c = new StringBuilder();
    string d = String.Empty;
    lock (this) {
      foreach (ConfigEntry l in base.Values) {
        c.Append(d).Append(l.Key).Append('=').Append(l.Text);
        // The separator is set only after the first pair, so nothing precedes it.
        d = "';'";
      }
    }
    return c.ToString();
  }
}
