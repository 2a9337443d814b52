// Stand-in for a .NET snippet that the core compiles from the application: joins its ALPHA arguments, upper-cased.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using SharedTypes_Managed;

namespace ProxyManaged
{
	public static class Snippet
	{
		public static IntPtr Upper(IntPtr expVals, int count)
		{
			int size = Marshal.SizeOf(typeof(ManagedExpVal));
			string text = string.Join(" ", Enumerable.Range(0, count).Select(i => (ManagedExpVal)Marshal.PtrToStructure(expVals + i * size, typeof(ManagedExpVal))).Select(e => Marshal.PtrToStringAnsi(e.data, e.len)));
			IntPtr res = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(com.torrimex.unipaas.management.rte.CoreExecutor.NewExpVal("A=" + text.ToUpperInvariant()), res, false);
			return res;
		}
	}
}
