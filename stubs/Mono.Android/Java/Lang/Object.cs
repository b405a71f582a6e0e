// Stand-in of the Android host (Mono.Android): the base of every Java-side object.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Object()
		{
		}

		/// <summary>
		/// Both arguments are ignored in this stub, unlike Mono.Android, which wraps the given JNI
		/// handle.
		/// </summary>
		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
		}

		/// <summary>
		/// Always IntPtr.Zero in this stub, unlike Mono.Android, where it is the object's JNI
		/// reference.
		/// </summary>
		public IntPtr Handle { get { return IntPtr.Zero; } }

		/// <summary>A C# value handed to Java (format arguments, extras).</summary>
		internal object BoxedValue;

		public override string ToString()
		{
			return BoxedValue != null ? Convert.ToString(BoxedValue, System.Globalization.CultureInfo.InvariantCulture) : base.ToString();
		}

		public static implicit operator Object(string value) { return value == null ? null : new Object { BoxedValue = value }; }
		public static implicit operator Object(int value) { return new Object { BoxedValue = value }; }
		public static implicit operator Object(long value) { return new Object { BoxedValue = value }; }
		public static implicit operator Object(double value) { return new Object { BoxedValue = value }; }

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

namespace Java.Lang
{
	public sealed class Integer : Object
	{
		readonly int _value;

		public Integer(int value)
		{
			_value = value;
		}

		public static implicit operator int(Integer value)
		{
			return value._value;
		}
	}
}
