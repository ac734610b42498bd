using System;

namespace NETCommon.Shell
{
    /// <summary>
    /// Raise when a file name error occours.
    /// </summary>
    public class FileNameException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileNameException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public FileNameException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileNameException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public FileNameException(string message, Exception innerException) : base(message, innerException) { }
    }
}
