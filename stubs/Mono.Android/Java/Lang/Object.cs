// Stand-in of the Android host (Mono.Android): the base of every Java-side object.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Object()
		{
		}

		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
		}

		public IntPtr Handle { get { return IntPtr.Zero; } }

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public sealed class Boolean : Object
	{
		public static readonly Boolean True = new Boolean(true);
		public static readonly Boolean False = new Boolean(false);

		readonly bool _value;

		public Boolean(bool value)
		{
			_value = value;
		}

		public static implicit operator bool(Boolean value)
		{
			return value._value;
		}
	}
}
