using System;
using System.IO;
using System.Text;

namespace DataInterop
{
    /// <summary>
    /// Reads a tab delimited text file a line at a time.
    /// </summary>
    public class TabReader : IDisposable
    {
        private readonly StreamReader _reader;

        public TabReader(string fileName)
        {
            _reader = new StreamReader(fileName, Encoding.Default, true);
        }

        /// <summary>
        /// The fields of the next line; null at the end of the file. Blank lines are passed over.
        /// </summary>
        public string[] GetTabLine()
        {
            string line;
            do
            {
                line = _reader.ReadLine();
                if (line == null) return null;
            } while (line.Trim().Length == 0);
            if (line.IndexOf('\0') >= 0)
                throw new TabReaderException("Not a text file: a line holds a null character.");
            return line.Split('\t');
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
