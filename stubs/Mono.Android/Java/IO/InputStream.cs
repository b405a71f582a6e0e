// Stand-in of the Android host (Mono.Android): java.io byte streams, over System.IO streams.
namespace Java.IO
{
	public abstract class InputStream : Java.Lang.Object
	{
		internal System.IO.Stream Stream;

		/// <summary>Reads up to buffer.Length bytes; -1 at the end of the stream.</summary>
		public virtual int Read(byte[] buffer)
		{
			if (buffer.Length == 0)
				return 0;
			int n = Stream.Read(buffer, 0, buffer.Length);
			return n == 0 ? -1 : n;
		}

		public virtual void Close()
		{
			Stream.Dispose();
		}
	}

	public abstract class OutputStream : Java.Lang.Object
	{
		internal System.IO.Stream Stream;

		public virtual void Write(byte[] buffer, int offset, int count)
		{
			Stream.Write(buffer, offset, count);
		}

		public virtual void Close()
		{
			Stream.Dispose();
		}
	}

	public class FileInputStream : InputStream
	{
		public FileInputStream(File file)
		{
			// A missing file throws System.IO.FileNotFoundException here; Android throws
			// Java.IO.FileNotFoundException.
			Stream = new System.IO.FileStream(file.Path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		}
	}

	public class FileOutputStream : OutputStream
	{
		/// <summary>Creates or empties the file, as java.io.FileOutputStream does.</summary>
		public FileOutputStream(File file)
		{
			Stream = new System.IO.FileStream(file.Path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
		}
	}
}
