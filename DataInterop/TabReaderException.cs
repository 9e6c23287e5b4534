using System;

namespace DataInterop
{
    /// <summary>
    /// An exception thrown by the <see cref="TabReader" /> if there is a problem when
    /// parsing data.
    /// </summary>
    public class TabReaderException : ApplicationException
    {
        /// <summary>
        /// Excepption with a parameterized message
        /// </summary>
        /// <param name="message">A string containing information about the exception.</param>
        public TabReaderException(String message) : base(message) {}
    }
}
