// Stand-in of the phone's launcher: starts the app as Android would, then runs one typed command a line from standard input.
using System;

namespace Launcher
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Phone phone = new Phone();
			phone.Start(Console.Out);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				Console.WriteLine("> " + line);
				try
				{
					phone.Run(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + (e.InnerException ?? e).Message);
				}
			}
			return 0;
		}
	}
}
