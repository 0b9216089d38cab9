#region Using

using System;
using Newtonsoft.Json;

#endregion

namespace Newtonsoft.Json.Schema
{
    /// <summary>
    /// As with JsonReaderException, LineNumber and LinePosition stay 0 unless the internal
    /// constructor sets them, and deserialization does not restore them.
    /// </summary>
    [Serializable]
    public class JsonSchemaException : Exception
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

        public JsonSchemaException()
        {
        }

        public JsonSchemaException(string message) : base(message)
        {
        }

        public JsonSchemaException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public JsonSchemaException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Records where in the schema text the error occurred.
        /// </summary>
        internal JsonSchemaException(string message, Exception innerException, int lineNumber, int linePosition) : base(message, innerException)
        {
            LineNumber = lineNumber;
            LinePosition = linePosition;
        }
    }
}
