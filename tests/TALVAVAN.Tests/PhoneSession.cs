using System.IO;
using Android.App;
using Launcher;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TALVAVAN.Tests
{
	/// <summary>The app started from the launcher's host code, on one storage folder for the whole run.</summary>
	public class PhoneSession
	{
		/// <summary>
		/// The process id keeps simultaneous runs apart, while every test in one run shares the
		/// folder.
		/// </summary>
		public static readonly string Storage = Path.Combine(Path.GetTempPath(), "talvavan-tests-" + System.Environment.ProcessId);
		public readonly Phone Phone = new Phone();
		public readonly StringWriter Output = new StringWriter();

		static PhoneSession()
		{
			// Set before any session starts a Phone, so each Phone reads this folder.
			System.Environment.SetEnvironmentVariable("TALVAVAN_STORAGE", Storage);
		}

		public PhoneSession()
		{
			Phone.Start(Output);
		}

		/// <summary>Runs launcher commands and returns what they printed.</summary>
		public string Run(params string[] lines)
		{
			// Output keeps everything printed since Start; only text after this offset belongs to
			// this call.
			int start = Output.GetStringBuilder().Length;
			foreach (string line in lines)
				Phone.Run(line);
			return Output.ToString().Substring(start);
		}

		public static string AppDir { get { return Path.Combine(Storage, "TalvavanMobile"); } }
	}
}
