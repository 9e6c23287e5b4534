using System;

namespace DataInterop
{
    /// <summary>
    /// An exception thrown by the CSV reader if there is a problem when
    /// parsing data.
    /// </summary>
    public class CSVReaderException : ApplicationException
    {
        /// <summary>
        /// Excepption with a parameterized message
        /// </summary>
        /// <param name="message">A string containing information about the exception.</param>
        public CSVReaderException(String message) : base(message) {}
    }
}
