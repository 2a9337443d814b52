using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace RteTests
{
	[TestFixture]
	public class RteTests
	{
		[Test]
		public void MainPlaysScriptToItsEndAndExits()
		{
			string dir = TestContext.CurrentContext.TestDirectory;
			string script = Path.Combine(dir, "short.script");
			File.WriteAllLines(script, new[] {
				"OnContextCreation 1 false",
				"SetCurrentContextID 1",
				"OpenTask 1 '<xml><task id=\"1\" ctlIdx=\"0\" mainPrg=\"Y\"><form name=\"Main\" windowType=\"SDI\"/></task></xml>' 0",
				"OpenForm 1 0 0",
				"GetOpenFormsCount",
				"CloseForm 1",
				"CloseTask 1 false 0",
				"NotPlayedAfterMainProgramEnds" });
			var start = new ProcessStartInfo("mono", Path.Combine(dir, "comtorrimexrte.exe") + " \"" + script + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process p = Process.Start(start))
			{
				var output = p.StandardOutput.ReadToEndAsync();
				bool exited = p.WaitForExit(60000);
				if (!exited) p.Kill();
				Assert.IsTrue(exited, "still running");
				Assert.AreEqual(0, p.ExitCode, output.Result);
				StringAssert.Contains("rte: GetOpenFormsCount() -> 0\n", output.Result);
				StringAssert.Contains("gui: CLOSE_FORM Main", output.Result);
				StringAssert.EndsWith("core: TerminateCore()\ncore: 0 log entries, 0 actions pending\n", output.Result);
			}
		}
	}
}
