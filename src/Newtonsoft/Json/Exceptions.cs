/*
 * Exception types for JSON writing, reading and serialization. Each has the usual empty, message,
 * message-with-inner and serialization constructors. JsonReaderException also carries a line
 * number and position, which only its internal constructor sets.
 */
#region Using

using System;
using Newtonsoft.Json.Schema;

#endregion

namespace Newtonsoft.Json
{
    [Serializable]
    public class JsonWriterException : Exception
    {
        public JsonWriterException()
        {
        }

        public JsonWriterException(string message) : base(message)
        {
        }

        public JsonWriterException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when a serialized exception is rebuilt and restores only what the base Exception
        /// stores.
        /// </summary>
        public JsonWriterException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public class JsonReaderException : Exception
    {
        /// <summary>
        /// Gets the line number indicating where the error occurred.
        /// </summary>
        /// <value>The line number indicating where the error occurred.</value>
        public int LineNumber { get; private set; }

        /// <summary>
        /// Gets the line position indicating where the error occurred.
        /// </summary>
        /// <value>The line position indicating where the error occurred.</value>
        public int LinePosition { get; private set; }

        public JsonReaderException()
        {
        }

        public JsonReaderException(string message) : base(message)
        {
        }

        public JsonReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public JsonReaderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// No other constructor sets LineNumber or LinePosition. They read 0 otherwise, including
        /// after deserialization through the constructor above.
        /// </summary>
        internal JsonReaderException(string message, Exception innerException, int lineNumber, int linePosition) : base(message, innerException)
        {
            LineNumber = lineNumber;
            LinePosition = linePosition;
        }
    }

    #region JsonSerializationException

    [Serializable]
    public class JsonSerializationException : Exception
    {
        public JsonSerializationException()
        {
        }

        public JsonSerializationException(string message) : base(message)
        {
        }

        public JsonSerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores only the base Exception data, as the other serialization constructors do.
        /// </summary>
        public JsonSerializationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    #endregion
}
