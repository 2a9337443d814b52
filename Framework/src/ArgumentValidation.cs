/*
 * Throws ArgumentNullException carrying the given name when argument is null; debugger stepping
 * skips this method.
 */
using System;
using System.Diagnostics;

namespace Framework
{
	public class ArgumentValidation
	{
		[DebuggerHidden]
		static public void NotNull(object argument, string argumentName)
		{
			if (argument == null)
			{
				throw new ArgumentNullException (argumentName);
			}
		}
	}
}
