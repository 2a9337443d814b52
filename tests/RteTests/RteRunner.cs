using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace RteTests
{
	/// <summary>
	/// Starts the RTE's Main under mono on a script for the core stand-in and returns what it printed.
	/// </summary>
	static class RteRunner
	{
		/// <summary>A context with its main program (task 1) and the sample task (task 2: lblName, edtName, edtAge, btnOk).</summary>
		public static readonly string[] Prelude = {
			"OnContextCreation 1 false",
			"SetCurrentContextID 1",
			"OpenTask 1 '<xml><task id=\"1\" ctlIdx=\"0\" mainPrg=\"Y\"><form name=\"Main\" windowType=\"SDI\"/></task></xml>' 0",
			"OpenForm 1 0 0",
			"OpenTask 1 '<xml><task id=\"2\" ctlIdx=\"0\" mainPrg=\"N\"><field name=\"Name\" type=\"A\" size=\"20\"/><field name=\"Age\" type=\"N\" size=\"3\"/><form name=\"Customer\"><control type=\"LABEL\" name=\"lblName\" text=\"Name\"/><control type=\"TEXT\" name=\"edtName\" field=\"0\"/><control type=\"TEXT\" name=\"edtAge\" field=\"1\"/><control type=\"BUTTON\" name=\"btnOk\" text=\"OK\"/></form></task></xml>' 1",
			"OpenForm 2 0 0" };

		/// <summary>Plays the lines, then closes the main program, and returns the output of a run that exited with 0.</summary>
		public static string Play(IEnumerable<string> lines)
		{
			string dir = TestContext.CurrentContext.TestDirectory;
			string script = Path.Combine(dir, TestContext.CurrentContext.Test.Name + ".script");
			var all = new List<string>(lines) { "CloseForm 1", "CloseTask 1 false 0" };
			File.WriteAllLines(script, all);
			var start = new ProcessStartInfo("mono", Path.Combine(dir, "comtorrimexrte.exe") + " \"" + script + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (Process p = Process.Start(start))
			{
				var output = p.StandardOutput.ReadToEndAsync();
				var errors = p.StandardError.ReadToEndAsync();
				bool exited = p.WaitForExit(60000);
				if (!exited) p.Kill();
				Assert.IsTrue(exited, "still running");
				Assert.AreEqual(0, p.ExitCode, output.Result + errors.Result);
				return output.Result;
			}
		}

		/// <summary>The prelude, then the lines.</summary>
		public static string PlayOnSampleTask(params string[] lines)
		{
			var all = new List<string>(Prelude);
			all.AddRange(lines);
			return Play(all);
		}
	}
}
