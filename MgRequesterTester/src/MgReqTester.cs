/*
 * Runs a console test of a request library: a set of functional checks, then a stress phase, with
 * a timestamp printed before and after. Every test draws requests from the one factory held in
 * _requestsFactory, which Dispose releases when Main finishes or fails. Each test builds a
 * request, adds arguments, calls Execute, reads the results and disposes the request. The stress
 * phase reads a command, thread count and duration per entry from an XML file, runs that many
 * threads looping the command until time runs out, and prints requests per second.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GartaNia.Requester.Programs;

namespace MgRequesterTester
{
	internal class MgReqTester : IDisposable
	{
		private static void Main(string[] args)
		{
			MgReqTester reqTester = null;
			try
			{
				WriteNEmptyLines(3);
				WriteCurrentTime();
				WriteNEmptyLines(2);
				reqTester = new MgReqTester();
				// The functional tests run unless the first argument is -StressOnly in any letter
				// case; the stress phase runs in both cases.
				if (0 == args.Length || false == args[0].Equals("-StressOnly", StringComparison.CurrentCultureIgnoreCase))
				{
					reqTester.TestVerifyWarning();
					reqTester.TestVerifyError();
					reqTester.TestByRef();
					reqTester.TestEchoBLOB();
					reqTester.TestAsync();
					reqTester.TestGetPDF();
				}
				reqTester.TestStress(args);
				WriteNEmptyLines(2);
				WriteCurrentTime();
				WriteNEmptyLines(3);
			}
			catch (RequestException e)
			{
				Console.WriteLine();
				Console.WriteLine(e);
				Console.WriteLine();
			}
			finally
			{
				// Only RequestException is caught above, but other exceptions still pass through
				// this finally, so the factory is disposed before they leave Main.
				if (reqTester != null)
				{
					reqTester.Dispose();
				}
			}
		}

		private static void WriteCurrentTime()
		{
			Console.WriteLine(new string('*', 20));
			Console.WriteLine(DateTime.Now.ToString());
			Console.WriteLine(new string('*', 20));
		}

		private static void WriteNEmptyLines(int n)
		{
			for (int i = 0; i < n; ++i)
			{
				Console.WriteLine();
			}
		}

		public void Dispose()
		{
			_requestsFactory.Dispose();
		}

		private void TestByRef()
		{
			Console.WriteLine("TestByRef");
			Console.WriteLine(new string('-', 20));
			SyncRequest request = _requestsFactory.GetSyncMGRequest("Server Sample", "byref");
			var sentDate = DateTime.Now;
			var sentTime = DateTime.Now;
			// Arguments are added in order, and GetReturnedArgument reads them back by that same
			// position, 0 for the alpha string through 6 for the time.
			request.AddArgument("abcdefghij", EArgType.tAlpha);			// By-Ref type param is set to alphanumeric
			request.AddArgument(1000);					// By-Ref type param is set to numeric
			request.AddArgument("UuUuUuUuUu", EArgType.tUnicode);		// By-Ref type param is set to unicode
			request.AddArgument(55.3);					// By-Ref type param is set to decimal
			request.AddArgument(true);					// By-Ref type param is set to boolean
			request.AddArgument(sentDate, EArgType.tDate);
			request.AddArgument(sentTime, EArgType.tTime);
			Console.WriteLine("Sent\n--------\nalpha\t: {0}, \nint  \t: {1}, \nunicode\t: {2}, \ndouble\t: {3}, \nbool\t: {4}, \ndate\t: {5}, \ntime\t: {6}", "abcdefghij", 1000, "UuUuUuUuUu", 55.3, true, sentDate, sentTime);
			request.Execute();
			// Each cast expects the returned value to keep the type that was sent; any other type
			// throws InvalidCastException.
			var returnedAlpha = (String)request.GetReturnedArgument(0);
			var returnedInt = (Int32)request.GetReturnedArgument(1);
			var returnedUnicode = (String)request.GetReturnedArgument(2);
			var returnedDouble = (Double)request.GetReturnedArgument(3);
			var returnedBool = (Boolean)request.GetReturnedArgument(4);
			var returnedDate = (DateTime)request.GetReturnedArgument(5);
			var returnedTime = (DateTime)request.GetReturnedArgument(6);
			Console.WriteLine();
			Console.WriteLine("Returned\n--------\nalpha\t: {0},  \nint  \t: {1}, \nunicode\t: {2}, \ndouble\t: {3}, \nbool\t: {4}, \ndate\t: {5}, \ntime\t: {6}", returnedAlpha, returnedInt, returnedUnicode, returnedDouble, returnedBool, returnedDate, returnedTime);
			Console.WriteLine();
			Console.WriteLine(request.GetOutput());
			request.Dispose();
			Console.WriteLine();
		}

		private void TestEchoBLOB()
		{
			Console.WriteLine("TestEchoBLOB");
			Console.WriteLine(new string('-', 20));
			SyncRequest request = _requestsFactory.GetSyncMGRequest("Server Sample", "echo_blob");
			// 256 bytes lets the loop store each byte value once: index i runs 0 to 255, so the
			// cast to byte never wraps.
			var sentBlob = new UnsafeByteArray(256);
			Console.WriteLine("Sent:");
			for (int i = 0; i < sentBlob.GetSize(); ++i)
			{
				sentBlob[i] = (byte)i;
				Console.Write("{0} ", sentBlob[i]);
			}
			Console.WriteLine();
			request.AddArgument(sentBlob);
			request.Execute();
			// The echo comes back as the return value rather than through the argument, and it is
			// read before the request is disposed.
			var echoedBlob = (UnsafeByteArray)request.GetReturnValue();
			request.Dispose();
			Console.WriteLine("Echoed:");
			for (int i = 0; i < echoedBlob.GetSize(); ++i)
			{
				Console.Write("{0} ", echoedBlob[i]);
			}
			Console.WriteLine();
			Console.WriteLine();
		}

		private void TestAsync()
		{
			Console.WriteLine("TestAsync");
			Console.WriteLine(new string('-', 20));
			AsyncRequest request = _requestsFactory.GetAsyncMGRequest("Server Sample", "delay", true);
			request.AddArgument(50, EArgType.tInt32);
			request.Execute();
			// The pause and the broker tests run while the first delayed request is still
			// outstanding; WaitForCompletion then blocks until it ends.
			Thread.Sleep(500);
			TestAsyncByBroker();
			request.WaitForCompletion();
			Console.WriteLine(string.Format("Request {0} successfully completed", request.MessageId));
			Console.WriteLine();
			request.Dispose();
		}

		private void TestAsyncByBroker()
		{
			Console.WriteLine("TestAsyncByBroker");
			Console.WriteLine(new string('-', 20));
			for (int i = 0; i < 10; ++i)
			{
				// These requests are executed and disposed without waiting for completion, so only
				// their MessageId is shown.
				AsyncRequest request = _requestsFactory.GetAsyncMGRequest("Server Sample", "delay");
				request.AddArgument(30, EArgType.tInt32);
				request.Execute();
				Console.WriteLine(string.Format("MessageId = {0}", request.MessageId));
				request.Dispose();
			}
			Console.WriteLine();
		}

		private void TestGetPDF()
		{
			Console.WriteLine("TestGetPDF");
			Console.WriteLine(new string('-', 20));
			SyncRequest request = _requestsFactory.GetSyncMGRequest("Server Sample", "pdfReturner");
			request.Execute();
			System.Collections.ArrayList returnedValues = request.GetReturnedVariables();
			for (int i = 0; i < returnedValues.Count; ++i)
			{
				var variable = (Variable)returnedValues[i];
				Console.WriteLine("Returned Variable: Name={0}, Value={1}",variable.name,variable.value);
			}

			// Casting a null result yields null, hence the check before reading the size.
			var output = (UnsafeByteArray)request.GetOutput();
			if (null != output)
			{
				Console.WriteLine("Output length={0}", output.GetSize());
			}
			request.Dispose();
			Console.WriteLine();
		}

		private void TestVerifyWarning()
		{
			Console.WriteLine("TestVerifyWarning");
			Console.WriteLine(new string('-', 20));
			SyncRequest request = _requestsFactory.GetSyncMGRequest("Server Sample", "Verify Warning");
			request.Execute();
			request.Dispose();
			Console.WriteLine();
		}

		private void TestVerifyError()
		{
			Console.WriteLine("TestVerifyError");
			Console.WriteLine(new string('-', 20));
			SyncRequest request = _requestsFactory.GetSyncMGRequest("Server Sample", "Verify Error");
			// This command is expected to fail, so its RequestException is caught and printed here
			// instead of ending Main.
			try
			{
				request.Execute();
			}
			catch(RequestException e)
			{
				Console.WriteLine(String.Format("Server operation aborted. Exception text: '{0}'. Additional text: '{1}'.", e.Description, e.AdditionalText));
			}
			request.Dispose();
			Console.WriteLine();
		}

		/// <summary>
		/// The field initializer runs before any test method, so each test sees the factory already
		/// obtained.
		/// </summary>
		private readonly RequestsFactory _requestsFactory = RequestsFactory.GetInstance();

		private void TestStress(string[] args)
		{
			Console.WriteLine("TestStress");
			Console.WriteLine(new string('-', 20));
			// The file name is the last argument, unless that is "-StressOnly".
			string inputXMLFileName = (0 < args.Length && false == args[args.Length - 1].Equals("-StressOnly", StringComparison.CurrentCultureIgnoreCase)) ? args[args.Length - 1] : "REQUESTS_INPUT.xml";
			if (File.Exists(inputXMLFileName))
			{
				var inpXml = new InputXML(inputXMLFileName);
				var requests = inpXml.GetRequestsList();
				foreach (InputXML.RequestData request in requests)
				{
					// A single-thread, 10-second run of the same command comes before the
					// configured run, and each prints its own throughput line.
					ExecuteNThreads(request.Command, 1, 10, _requestsFactory);
					ExecuteNThreads(request.Command, request.ThreadsCount, request.Duration, _requestsFactory);
				}
			}
			else
			{
				Console.WriteLine("\"{0}\" not found!", inputXMLFileName);
			}
		}

		// CommandBomber - executes a single command,
		private class CommandBomber
		{
			private readonly RequestsFactory _requestsFactory;
			private readonly uint _duration;
			private readonly string _command;
			internal ulong ExecutedRequestsCount { get; private set; }

			internal CommandBomber(string command, uint duration, RequestsFactory mgreqFact)
			{
				_command = command;
				_duration = duration;
				_requestsFactory = mgreqFact;
				ExecutedRequestsCount = 0;
			}

			/// <summary>
			/// Repeats the command until the elapsed time passes the duration; the do-while runs at
			/// least one request even when the duration is 0.
			/// </summary>
			internal void BomberThreadMethod()
			{
				try
				{
					// Seconds converted to DateTime ticks of 100 ns: a duration of 10 gives 10 ×
					// 10 × 1000 × 1000 = 100,000,000 ticks.
					ulong stopTime = _duration * 10UL * 1000 * 1000;
					SyncRequest req;
					long startTime = DateTime.Now.Ticks;
					do
					{
						req = _requestsFactory.GetSyncMGRequest(_command);
						req.Execute();
						req.Dispose();
						// Counted only after Execute returns, so a request that throws is not
						// counted.
						ExecutedRequestsCount++;
					} while ((ulong)(DateTime.Now.Ticks - startTime) <= stopTime);
				}
				catch (Exception e)
				{
					// Any failure ends this thread's loop; the requests counted before it still go
					// into the total.
					Console.WriteLine();
					Console.WriteLine(e);
					Console.WriteLine();
				}
			}
		}

		/// <summary>
		/// Starts every thread before joining any, so the runs overlap; each counter is read only
		/// after that thread's Join, when it has stopped writing.
		/// </summary>
		private static void ExecuteNThreads(string command, ushort threadsCount, uint duration, RequestsFactory requestsFactory)
		{
			ulong totalReqCount = 0;
			var threadsObjects = new CommandBomber[threadsCount]; // MT objects
			var threads = new Thread[threadsCount];

			for (ushort i = 0; i < threadsCount; ++i)
			{
				threadsObjects[i] = new CommandBomber(command, duration, requestsFactory);
				threads[i] = new Thread(threadsObjects[i].BomberThreadMethod);
				threads[i].Start();
			}
			for (ushort i = 0; i < threadsCount; ++i)
			{
				threads[i].Join();
				totalReqCount += threadsObjects[i].ExecutedRequestsCount;
			}
			// Throughput is integer requests per second: 2000 requests over 10 seconds prints 200.
			Console.WriteLine("{0,-45} ({1,-3} threads, {2,-4} seconds), throughput = {3}", command, threadsCount, duration, totalReqCount / duration);
		}

		private static void RandomEngineCrashes()
		{
			var r = new Random();
			while (true)
			{
				Thread.Sleep((int)((r.NextDouble()) * 5 * 60 * 1000));
				try
				{
					Process[] procs = Process.GetProcessesByName("MgxpaRuntime");
					foreach (Process p in procs)
					{
						p.Kill();
					}
				}
				catch (Exception)
				{}
			}
		}
	}
}
