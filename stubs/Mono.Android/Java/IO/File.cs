// Stand-in of the Android host (Mono.Android): java.io.File, a path on the host's file system
// (the phone's external storage is the folder Android.OS.Environment names).
using System.IO;
using System.Text.RegularExpressions;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string _path;

		public File(string pathname)
		{
			_path = Normalize(pathname);
		}

		public File(File parent, string child)
		{
			string c = Normalize(child);
			if (parent == null)
				_path = c;
			else if (parent._path.Length == 0)
				_path = "/" + c.TrimStart('/');
			else
				_path = parent._path.TrimEnd('/') + "/" + c.TrimStart('/');
		}

		// As java.io.File: repeated separators collapse, a trailing one goes.
		static string Normalize(string path)
		{
			string p = Regex.Replace(path, "/+", "/");
			return p.Length > 1 ? p.TrimEnd('/') : p;
		}

		public string Path { get { return _path; } }

		public string Name { get { return _path.Substring(_path.LastIndexOf('/') + 1); } }

		public string AbsolutePath { get { return _path.StartsWith("/") ? _path : Directory.GetCurrentDirectory().TrimEnd('/') + "/" + _path; } }

		public bool Exists()
		{
			return System.IO.File.Exists(_path) || Directory.Exists(_path);
		}

		/// <summary>Makes the folder and its missing parents; false when it already exists or cannot be made.</summary>
		public bool Mkdirs()
		{
			if (Exists())
				return false;
			try
			{
				Directory.CreateDirectory(_path);
				return true;
			}
			catch (System.Exception ex) when (ex is IOException || ex is System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		/// <summary>Deletes the file or the empty folder; false when there is none or it cannot go.</summary>
		public bool Delete()
		{
			try
			{
				if (System.IO.File.Exists(_path))
					System.IO.File.Delete(_path);
				else if (Directory.Exists(_path) && Directory.GetFileSystemEntries(_path).Length == 0)
					Directory.Delete(_path);
				else
					return false;
				return true;
			}
			catch (System.Exception ex) when (ex is IOException || ex is System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		public override string ToString()
		{
			return _path;
		}
	}
}
