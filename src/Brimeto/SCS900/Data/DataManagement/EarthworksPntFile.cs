/*
 * Collects point rows as already-formatted text fields and writes them out as a delimited text
 * file. Callers fill Rows and then call SaveToFile. SaveToFile opens the target as UTF-16 text,
 * overwriting any existing file, and hands the stream to WriteContents. There, NLCsvFileWriter
 * writes one row per entry, separated by FieldDelimiter.
 */
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;

namespace Brimeto.SCS900.Data.DataManagement
{
    using Notelib;
    using Notelib.Units;


    public class EarthworksPntFile
    {
        public struct PntRowData
        {
            public string Easting;
            public string Northing;
            public string Up;
            public string ID;
            public string Codes;
        };

        private Notelib.Units.CoordinateOrders _coordinateOrder;
        public Notelib.Units.CoordinateOrders CoordinateOrder
        {
            get { return _coordinateOrder; }
            set { _coordinateOrder = value; }
        }

        private char _fieldDelimiter;
        public char FieldDelimiter
        {
            get { return _fieldDelimiter; }
            private set { _fieldDelimiter = value; }
        }

        public List<PntRowData> Rows = new List<PntRowData>();

        public EarthworksPntFile()
        {
            CoordinateOrder = Notelib.Units.CoordinateOrders.EN;
            // Tab is the only delimiter ever set here, since the setter is private and only this
            // constructor assigns it.
            FieldDelimiter = '\t';
        }


        public void SaveToFile(string path)
        {
            Encoding unicodeEncoding = System.Text.Encoding.Unicode;

            using (StreamWriter fm = new StreamWriter(path, false, unicodeEncoding))
            {
                WriteContents(fm);
            }
        }


        private void WriteContents(StreamWriter writer)
        {
            // One list is reused for every row and cleared before each fill.
            List<string> row = new List<string>();

            using (NLCsvFileWriter fw = new NLCsvFileWriter(writer))
            {
                fw.Delimiter = FieldDelimiter;

                foreach (var v in Rows)
                {
                    row.Clear();
                    // Columns go out in this fixed order whatever CoordinateOrder holds.
                    row.Add(v.Easting);
                    row.Add(v.Northing);
                    row.Add(v.Up);
                    row.Add(v.ID);
                    row.Add(v.Codes);
                    fw.WriteRow(row);
                }

                writer.Flush();
            }
        }

        /// <summary>
        /// Gives invariant-culture text, so 1234.5 stays "1234.5" even under a culture that uses a
        /// comma decimal; a null or missing value becomes an empty string.
        /// </summary>
        private string RealToString(double? d)
        {
            if (d.HasValue && (!NLConstants.IsMissingValue(d.Value)))
            {
                return d.Value.ToString(CultureInfo.InvariantCulture);
            }
            return "";
        }
    }
}
