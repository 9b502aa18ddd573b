using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Brimeto.SCS900.Data.DataManagement
{
  /// <summary>
  /// Class to load and save Elteza CSV files.
  /// </summary>
  public class EltezaCsvFile
  {
    /// <summary>
    /// Flag for 'FIXED' and 'MEASURED' lines in point file.
    /// </summary>
    public enum PointTypes : short
    {
      /// <summary>
      /// Type 'FIXED'.
      /// </summary>
      Fixed = 0,

      /// <summary>
      /// Type 'MEASURED'.
      /// </summary>
      Measured = 1,

      /// <summary>
      /// Type with empty field.
      /// </summary>
      Design = 2
    }

    /// <summary>
    /// Row Data structure.
    /// </summary>
    public struct RowData
    {
      public string Name;
      public double? Easting;
      public double? Northing;
      public double? Elev;
      public string Description;
      public PointTypes PointType;
    }

    /// <summary>
    /// Gets/Sets the coordinate order.
    /// </summary>
    public CoordinateOrders CoordinateOrder { get; set; }

    /// <summary>
    /// Rows read.
    /// </summary>
    public List<RowData> Rows = new List<RowData>();

    /// <summary>
    /// Gets the field delimiter.
    /// </summary>
    public char FieldDelimiter { get; private set; }

    /// <summary>
    /// Reset.
    /// </summary>
    public EltezaCsvFile()
    {
      CoordinateOrder = CoordinateOrders.EN;
      FieldDelimiter = ';';
    }

    /// <summary>
    /// Loads from file.
    /// </summary>
    /// <param name="stream">Stream.</param>
    public void Load(Stream stream)
    {
      using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8, true))
      {
        bool flag;
        char delimiter;
        this.SwitchToPointFile(streamReader, out delimiter, out flag);
        this.FieldDelimiter = delimiter;
        List<string> values = null;
        Rows = new List<RowData>();
        values = new List<string>();
        using (NLCsvFileReader nlCsvFileReader = new NLCsvFileReader(streamReader, EmptyLineBehavior.Ignore))
        {
          nlCsvFileReader.Delimiter = this.FieldDelimiter;
          while (nlCsvFileReader.ReadRow(values))
          {
            if (flag)
            {
              flag = false;
              continue;
            }
            this.AddPointFromData(values);
          }
        }
      }
    }

    /// <summary>
    /// Checks file type - csv or point file
    /// </summary>
    /// <param name="reader">Stream</param>
    /// <param name="delimiter">Delimiter</param>
    /// <param name="hasHeader">true - if a leading line without coordinates was found</param>
    private void SwitchToPointFile(StreamReader reader, out char delimiter, out bool hasHeader)
    {
      hasHeader = false;
      string line;
      int lineCount = 0;
      while ((line = reader.ReadLine()) != null)
      {
        if (line.Trim().Length == 0)
          continue;
        ++lineCount;
        if (FindDelimiter(line, out delimiter))
        {
          reader.BaseStream.Seek(0L, SeekOrigin.Begin);
          reader.DiscardBufferedData();
          return;
        }
        if (lineCount == 2)
          throw new NotSupportedException("Points.csv file content invalid");
        hasHeader = true;
      }
      throw new NotSupportedException("Points.csv file content invalid");
    }

    /// <summary>
    /// Adds point from CSV file data.
    /// </summary>
    /// <param name="fields">Data</param>
    private void AddPointFromData(List<string> fields)
    {
      if (fields.Count < 3)
        throw new MissingFieldException("Missing point name and coordinates");

      string name = this.TrimString(fields[0]);
      double? easting = this.ParseString(fields[1]);
      double? northing = this.ParseString(fields[2]);
      double? elevation;
      if (fields.Count > 3)
      {
        if (fields[3].Trim().Length > 0)
        {
          elevation = this.ParseString(fields[3]);
        }
        else
        {
          elevation = new double?();
        }
      }
      else
      {
        elevation = new double?();
      }
      double? elev = elevation;
      string description = fields.Count > 4 ? this.TrimString(fields[4]) : null;
      bool isFilled = fields.Count >= 10 && fields[9] != null && fields[9].Trim().Length > 0;
      EltezaCsvFile.PointTypes pointType = this.GetPointType(name, isFilled);
      if (this.CoordinateOrder == CoordinateOrders.NE)
        NLMath.Swap(ref easting, ref northing);
      if (pointType == EltezaCsvFile.PointTypes.Measured)
        name = this.PrepareName(name, pointType);
      if (string.IsNullOrEmpty(name) || !NLLocation.IsValidLocation(true, easting, northing, elev))
        throw new MissingFieldException("Point name or coordinates missing");
      List<RowData> rows = this.Rows;
      RowData row = new RowData();
      row.Name = name;
      row.Easting = easting;
      row.Northing = northing;
      row.Elev = elev;
      row.Description = description;
      row.PointType = pointType;
      rows.Add(row);
    }

    /// <summary>
    /// Returns the point type of a predefined point.
    /// </summary>
    /// <param name="name">name</param>
    /// <param name="isFilled">fill status</param>
    private EltezaCsvFile.PointTypes GetPointType(string name, bool isFilled)
    {
      if (name.StartsWith("S "))        // prefix for measured points
        return EltezaCsvFile.PointTypes.Measured;
      if (name.StartsWith("DFIX "))      // prefix for fixed points
        return EltezaCsvFile.PointTypes.Fixed;
      return isFilled ? EltezaCsvFile.PointTypes.Measured : EltezaCsvFile.PointTypes.Design;
    }

    /// <summary>
    /// Returns a trimmed string with the leading and trailing white space removed and
    /// double quotes replaced by single quotes.
    /// </summary>
    /// <param name="value">value string</param>
    private string TrimString(string value)
    {
      string trimmed = value.Trim();
      value = trimmed;
      value = value.Replace("\"\"", "\"");
      return value;
    }

    /// <summary>
    /// Split a string at delimiter while ignoring any delimiter inside a quoted first field
    /// </summary>
    /// <param name="line">Data</param>
    /// <param name="delimiter">Delimiter</param>
    private string[] SplitStringAtDelimiter(string line, char delimiter)
    {
      if (delimiter == '\t')
        return line.Split(delimiter);

      line = line.Trim();
      if (line.Length <= 2 || line[0] != '"')
        return line.Split(delimiter);

      int i = 0;
      while (++i < line.Length)
      {
        if (line[i] != '"')
          continue;

        if (i + 1 < line.Length && line[i + 1] == '"')
        {
          i += 2;
          continue;
        }

        string[] values = line.Substring(i + 1).Split(delimiter);
        values[0] = line.Substring(1, i - 1);
        return values;
      }
      return line.Split(delimiter);
    }

    /// <summary>
    /// Determines the delimiter used in a line.</summary>
    /// <param name="line">line</param>
    /// <param name="delimiter">Delimiter</param>
    private bool FindDelimiter(string line, out char delimiter)
    {
      if (this.FindDelimiter(line, '\t'))
      {
        delimiter = '\t';
        return true;
      }
      if (this.FindDelimiter(line, ';'))
      {
        delimiter = ';';
        return true;
      }
      if (this.FindDelimiter(line, ','))
      {
        delimiter = ',';
        return true;
      }
      delimiter = ' ';
      return false;
    }

    /// <summary>
    /// Checks whether the line split at the delimiter holds coordinate fields.
    /// </summary>
    /// <param name="line">Data</param>
    /// <param name="delimiter">Delimiter</param>
    private bool FindDelimiter(string line, char delimiter)
    {
      string[] array = this.SplitStringAtDelimiter(line, delimiter);
      if (array.Length < 3)
        return false;
      if (this.StrictlyParse(array[1]) && this.StrictlyParse(array[2]))
        return true;
      return array.Length >= 4 && array[1].Trim().Length == 0 && array[2].Length == 0 && this.StrictlyParse(array[3]);
    }

    /// <summary>
    /// Parses point parameters while catching exception.
    /// </summary>
    /// <param name="value">Data</param>
    /// <returns>true or false</returns>
    private bool StrictlyParse(string value)
    {
      try
      {
        return this.ParseString(value).HasValue;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Parses point parameters from CSV file.
    /// </summary>
    /// <param name="value">Data</param>
    /// <returns>Parameter</returns>
    private double? ParseString(string value)
    {
      if (value == null)
        return new double?();
      value = value.Trim();
      if (value.Length == 0)
        return new double?();
      double? nullable;
      try
      {
        string str = value;
        CultureInfo invariantCulture = CultureInfo.InvariantCulture;
        nullable = new double?(double.Parse(str, NumberStyles.Float, invariantCulture));
      }
      catch
      {
        value = value.Replace(',', '.');
        string str = value;
        CultureInfo invariantCulture = CultureInfo.InvariantCulture;
        nullable = new double?(double.Parse(str, NumberStyles.Float, invariantCulture));
      }
      return nullable;
    }

    /// <summary>
    /// Loads from csv file.
    /// </summary>
    /// <param name="path">Path</param>
    public void LoadFromFile(string path)
    {
      using (FileStream filestream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        this.Load(filestream);
    }

    /// <summary>
    /// Saves to file.
    /// </summary>
    /// <param name="path">Path</param>
    public void SaveToFile(string path)
    {
      using (StreamWriter streamWriter = new StreamWriter(path, false, new UTF8Encoding(false)))
        this.Save(streamWriter);
    }

    /// <summary>
    /// Saves to file.
    /// </summary>
    /// <param name="writer">Data</param>
    private void Save(StreamWriter writer)
    {
      List<string> values = new List<string>();
      using (NLCsvFileWriter nlCsvFileWriter = new NLCsvFileWriter(writer))
      {
        nlCsvFileWriter.Delimiter = this.FieldDelimiter;
        foreach (RowData rowData in this.Rows)
        {
          values.Clear();
          values.Add(this.PrepareName(rowData.Name, rowData.PointType));
          if (this.CoordinateOrder == CoordinateOrders.EN)
          {
            values.Add(this.ValueToString(rowData.Easting));
            values.Add(this.ValueToString(rowData.Northing));
          }
          else
          {
            values.Add(this.ValueToString(rowData.Northing));
            values.Add(this.ValueToString(rowData.Easting));
          }
          values.Add(this.ValueToString(rowData.Elev));
          values.Add(rowData.Description);
          nlCsvFileWriter.WriteRow(values);
        }
        writer.Flush();
      }
    }

    /// <summary>
    /// Converts a nullable double to a formatted string with '.' as decimal separator.
    /// </summary>
    /// <param name="value">Data</param>
    /// <returns>String</returns>
    private string ValueToString(double? value)
    {
      if (!value.HasValue || NLConstants.IsMissingValue(value.Value))
        return string.Empty;

      double number = value.Value;
      return number.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the point type into its string representation.
    /// </summary>
    /// <param name="pointType">Data</param>
    /// <returns>String</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">Invalid point type</exception>
    private string PointTypeToString(EltezaCsvFile.PointTypes pointType)
    {
      switch (pointType)
      {
        case EltezaCsvFile.PointTypes.Fixed:
          return "DFIX ";
        case EltezaCsvFile.PointTypes.Measured:
          return "S ";
        case EltezaCsvFile.PointTypes.Design:
          return string.Empty;
        default:
          throw new ArgumentOutOfRangeException("Unknown point type");
      }
    }

    /// <summary>
    /// Prefixes the name with the prefix of the point type unless the name already starts with it.
    /// Returns the input name otherwise.
    /// </summary>
    /// <param name="name">Name</param>
    /// <param name="pointType">Point type</param>
    /// <returns>name, with the point type prefix if it was missing</returns>
    private string PrepareName(string name, EltezaCsvFile.PointTypes pointType)
    {
      string prefix = this.PointTypeToString(pointType);
      if (!string.IsNullOrEmpty(prefix) && !name.StartsWith(prefix))
        return prefix + name;
      return name;
    }
  }
}
