/*
 * Starts a file, link or program through the operating system shell, optionally with a working
 * directory and arguments.
 */
namespace Framework {
	using System;
	using System.Diagnostics;
	using System.Runtime.Remoting;

	/// <summary>
	/// Summary description for Windows.
	/// </summary>
	public class Windows {
		public static void StartRun(string url, string startInDirectory, string arguments) {
			ProcessStartInfo info = new ProcessStartInfo(url.Trim()); 
			// An empty string means not set; only the url is trimmed.
			if (startInDirectory != String.Empty) {
				info.WorkingDirectory = startInDirectory;
			}
			if (arguments != String.Empty) {
				info.Arguments = arguments;
			}
			info.UseShellExecute = true;
			Process.Start(info);
		}

		public static void StartRun(string url) {
			StartRun(url,string.Empty,string.Empty);
		}
	}
}
