/*
 * Reads and writes delimited text one line per row, with CsvRow as the shared record and LineText
 * holding the raw line. The writer joins a row's fields and quotes any field that needs it. The
 * reader splits a line back into fields and undoes that quoting. One CsvRow can be reused across
 * ReadRow calls, because existing slots are overwritten and surplus ones are removed.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
namespace Brimeto.SCS900.Data.DataManagement
{
public class CsvRow : List<string>
{
    public string    LineText { get; set; }
}

public class CsvFileWriter : StreamWriter
{
    char    _delimiter;

    public CsvFileWriter(Stream stream, char delimiter, Encoding encoding)
        : base(stream, encoding)
    {
        _delimiter = delimiter;
    }

    public CsvFileWriter(string filename, char delimiter, Encoding encoding)
        : base(filename, false, encoding)
    {
        _delimiter = delimiter;
    }

    public void WriteRow(CsvRow row)
    {
        StringBuilder builder = new StringBuilder();
        bool firstColumn = true;
        foreach (string value in row)
        {
            if (!firstColumn)
                builder.Append(_delimiter);
            // A value holding a quote or the delimiter is wrapped in quotes with each inner quote
            // doubled, so a"b becomes "a""b". A null value throws here.
            if (value.IndexOfAny(new char[] { '"', _delimiter }) != -1)
                builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
            else
                builder.Append(value);
            firstColumn = false;
        }
        row.LineText = builder.ToString();
        WriteLine(row.LineText);
    }
}

public class CsvFileReader : StreamReader
{
    char    _delimiter;

    public CsvFileReader(Stream stream)
        : this(stream, ',')
    {
    }

    public CsvFileReader(Stream stream, char delimiter)
        : base(stream)
    {
        _delimiter = delimiter;
    }

    public CsvFileReader(string filename, char delimiter, Encoding encoding)
        : base(filename, encoding, true)
    {
        _delimiter = delimiter;
    }

    public bool ReadRow(CsvRow row)
    {
        row.LineText = ReadLine();
        // A null line (end of stream) and an empty line both return false and leave the row's
        // fields untouched.
        if (string.IsNullOrEmpty(row.LineText))
            return false;

        int i = 0;
        int col = 0;
        // The loop stops once i steps past the final delimiter, so a trailing empty field would be
        // lost. For "a,b," the loop yields a and b, and the empty string is added afterwards.
        bool lastComma = row.LineText[row.LineText.Length - 1] == _delimiter;

        while (i < row.LineText.Length)
        {
            string field;
            if (row.LineText[i] == '"')
            {
                i++;
                int start = i;
                for (; i < row.LineText.Length; i++)
                {
                    if (row.LineText[i] == '"')
                    {
                        i++;
                        if (i >= row.LineText.Length || row.LineText[i] != '"')
                        {
                            // This is not a doubled quote, so i steps back onto the closing quote,
                            // which the Substring then excludes.
                            i--;
                            break;
                        }
                    }
                }
                field = row.LineText.Substring(start, i - start);
                field = field.Replace("\"\"", "\"");
            }
            else
            {
                int start = i;
                for (; i < row.LineText.Length && row.LineText[i] != _delimiter;
                    i++)
                    ;
                field = row.LineText.Substring(start, i - start);
            }
            if (col < row.Count)
                row[col] = field;
            else
                row.Add(field);
            col++;
            // Skips any text between a closing quote and the next delimiter, then steps over the
            // delimiter itself. For example, "x"y,z yields x and then z.
            for (; i < row.LineText.Length && row.LineText[i] != _delimiter; i++)
                ;
            if (i < row.LineText.Length)
                i++;
        }

        while (row.Count > col)
            row.RemoveAt(col);

        if (lastComma)
            row.Add("");

        return row.Count > 0;
    }
}
}
