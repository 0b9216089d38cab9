/*
 * Holds the object, member and exception for one error, all fixed at construction. It also holds a
 * Handled flag, which is the only value a caller can change.
 */
using System;
using Newtonsoft.Json;

namespace A
{
	public class FAB
	{
		private Exception _error;

		private object _member;

		private object _originalObject;

		private bool _handled;

		internal FAB(object originalObject, object member, Exception error)
		{
			YRG.A(this, originalObject);
			XRG.A(this, member);
			WRG.A(this, error);
		}

		public Exception Error
		{
			get
			{
				return this._error;
			}
			private set
			{
				this._error = value;
			}
		}

		public object OriginalObject
		{
			get
			{
				return this._originalObject;
			}
			private set
			{
				this._originalObject = value;
			}
		}

		public object Member
		{
			get
			{
				return this._member;
			}
			private set
			{
				this._member = value;
			}
		}

		/// <summary>
		/// Starts false, and callers may set it.
		/// </summary>
		public bool Handled
		{
			get
			{
				return this._handled;
			}
			set
			{
				this._handled = value;
			}
		}
	}
}
