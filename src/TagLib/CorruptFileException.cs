using System;
using System.Runtime.Serialization;

namespace TagLib
{
	/// <summary>
	/// Serializable with the protected serialization constructor so the exception can cross
	/// serialization boundaries intact.
	/// </summary>
	[Serializable]
	public class CorruptFileException : Exception
	{

		public CorruptFileException (string message) : base (message) { }

		public CorruptFileException () : base () { }

		public CorruptFileException(string message, Exception inner_exception) : base (message, inner_exception) { }

		/// <summary>
		/// Required for deserialization; base restores message and inner exception.
		/// </summary>
		protected CorruptFileException (SerializationInfo info, StreamingContext context) : base (info, context) { }
	}
}
