using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataInterop
{
    /// <summary>
    /// Reads a comma delimited text file a line at a time. A field may stand in double quotes,
    /// holding commas, line breaks and doubled quotes ("").
    /// </summary>
    public class CSVReader : IDisposable
    {
        private readonly StreamReader _reader;

        public CSVReader(string fileName)
        {
            _reader = new StreamReader(fileName, Encoding.Default, true);
        }

        /// <summary>
        /// The fields of the next line; null at the end of the file. Blank lines are passed over.
        /// </summary>
        public string[] GetCSVLine()
        {
            string line;
            do
            {
                line = _reader.ReadLine();
                if (line == null) return null;
            } while (line.Trim().Length == 0);

            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            int i = 0;
            while (true)
            {
                if (i == line.Length)
                {
                    if (!quoted) break;
                    string next = _reader.ReadLine();
                    if (next == null)
                        throw new CSVReaderException("Unterminated quoted field: " + field);
                    field.Append(Environment.NewLine);
                    line = next;
                    i = 0;
                    continue;
                }
                char c = line[i++];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i < line.Length && line[i] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
                else field.Append(c);
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
