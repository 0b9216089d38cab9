/*
 * Event arguments that pair the current object with its FAB error context. Both are set once in
 * the constructor and are read-only to callers.
 */
using System;
using System.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Utilities;

namespace A
{
	public class GAB : EventArgs
	{
		private object _currentObject;

		private FAB _errorContext;

		public GAB(object currentObject, FAB errorContext)
		{
			ASG.A(this, currentObject);
			ZRG.A(this, errorContext);
		}

		public object CurrentObject
		{
			get
			{
				return this._currentObject;
			}
			private set
			{
				this._currentObject = value;
			}
		}

		public FAB ErrorContext
		{
			get
			{
				return this._errorContext;
			}
			private set
			{
				this._errorContext = value;
			}
		}
	}
}
