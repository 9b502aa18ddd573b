/*
 * Reads an INI-style text file once, in the constructor, into a hashtable keyed by section and
 * key, then answers typed lookups from that table. A line of the form [name] switches the current
 * section. Any other non-blank line is split at the first '=' into key and value. Any failure
 * while reading leaves HasDataRead false. Each GetSetting overload converts the stored string with
 * the invariant culture and reports success through its return value.
 */
using System;

using System.IO;

using System.Collections;




public class IniParser

{

  /// <summary>
  /// Used as the hashtable key. As a struct it compares by both string fields, so a lookup must
  /// match Section and Key exactly, case included.
  /// </summary>
  private struct IniEntry

  {

    public String Section;

    public String Key;

  }



  // Member Variables

  private Hashtable values = new Hashtable();

  private String iniFilePath = null;



  public bool HasDataRead

  {

    // Set only after the whole file is read without an exception, so a missing file or any read
    // error gives false.
    get { return (iniFilePath != null); }

  }



  // Constructors

  public IniParser(String iniPath)

  {

    TextReader iniFile = null;

    String strLine = null;

    String currentRoot = null;

    String[] keyPair = null;



    if (File.Exists(iniPath))

    try

    {

      iniFile = new StreamReader(iniPath);

      strLine = iniFile.ReadLine();



      while (strLine != null)

      {

        strLine = strLine.Trim();



        if (strLine != "")

          if (strLine.StartsWith("[") && strLine.EndsWith("]"))

            currentRoot = strLine.Substring(1, strLine.Length - 2);

          else

          {

            // The limit of 2 keeps later '=' signs in the value: "a=b=c" gives key "a" and value
            // "b=c".
            keyPair = strLine.Split(new Char[] { '=' }, 2);



            IniEntry sectionPair;

            String value = null;



            // Entries before the first [section] line are stored under the section "ROOT".
            if (currentRoot == null)

              currentRoot = "ROOT";



            sectionPair.Section = currentRoot;

            sectionPair.Key = keyPair[0].Trim();



            // A line with no '=' stores a null value, which GetSetting treats as not found.
            if (keyPair.Length > 1)

              value = keyPair[1].Trim();



            // Add throws on a repeated section and key pair. The catch then clears iniFilePath,
            // but entries already added stay in the table.
            values.Add(sectionPair, value);

          }



        strLine = iniFile.ReadLine();

      }



      this.iniFilePath = iniPath;
    } catch {
      iniFilePath = null;
    } finally {
      if (iniFile != null)
        iniFile.Close();
    }
  } // ctor



  private String GetValue(String sectionName, String settingName)
  {
    IniEntry sectionPair;
    sectionPair.Section = sectionName;
    sectionPair.Key = settingName;

    return (String)values[sectionPair];
  }



  public bool GetSetting(String sectionName, String settingName, ref bool bValue)
  {
    bool retVal = false;



    try
    {
      String strValue = GetValue(sectionName, settingName);
      if (strValue != null)
      {
        // Any integer other than 0 gives true, for example "2". Text such as "true" throws
        // FormatException, so the method returns false and bValue is left unchanged.
        bValue = (Convert.ToInt32(strValue, System.Globalization.CultureInfo.InvariantCulture) == 0) ? false : true;
        retVal = true;
      }
    } catch
    {
      retVal = false;
    }



    return retVal;
  }



  public bool GetSetting(String sectionName, String settingName, ref int iValue)
  {
    bool retVal = false;



    try
    {
      String strValue = GetValue(sectionName, settingName);
      if (strValue != null)
      {
        iValue = Convert.ToInt32(strValue, System.Globalization.CultureInfo.InvariantCulture);
        retVal = true;
      }
    } catch
    {
      retVal = false;
    }



    return retVal;
  }



  public bool GetSetting(String sectionName, String settingName, ref double dValue)
  {
    bool retVal = false;



    try
    {
      String strValue = GetValue(sectionName, settingName);
      if (strValue != null)
      {
        dValue = Convert.ToDouble(strValue, System.Globalization.CultureInfo.InvariantCulture);
        retVal = true;
      }
    } catch
    {
      retVal = false;
    }



    return retVal;
  }



  public bool GetSetting(String sectionName, String settingName, ref String sValue)
  {
    bool retVal = false;



    try
    {
      // Unlike the other overloads, sValue is overwritten even when the setting is missing, and
      // becomes null.
      sValue = GetValue(sectionName, settingName);
      if (sValue != null)
      {
        retVal = true;
      }
    } catch
    {
      retVal = false;
    }



    return retVal;
  }

} // IniParser
