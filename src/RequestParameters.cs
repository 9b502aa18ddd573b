/*
 * Collects string name/value pairs and flattens them into an alternating key, value array.
 */
using System;
using System.Collections.Generic;

internal class RequestParameters {
  private Dictionary<string, string> values = new Dictionary<string, string>();

  public RequestParameters() {
  }

  public void SetInt(string c, int d) {
    Set(c, d.ToString());
  }

  public void SetDate(string c, DateTime d) {
    Set(c, d.ToString(StringXorCodec.ApplyXor("", 57686)));
  }

  public void Set(string c, string d) {
    values[c] = d;
  }

  public void AddAll(RequestParameters c) {
    foreach (KeyValuePair<string, string> d in c.values) {
      // Add throws ArgumentException when a key is already present, whereas Set overwrites it.
      values.Add(d.Key, d.Value);
    }
  }

  public string[] ToArray() {
    // Pairs a=1 and b=2 become [a, 1, b, 2], following dictionary enumeration order.
    string[] c = new string[values.Count * 2];
    int d = 0;
    foreach (KeyValuePair<string, string> i in values) {
      c[d] = i.Key;
      c[d + 1] = i.Value;
      d += 2;
    }

    return c;
  }
}
