using System;

namespace Framework
{
	/// <summary>
	/// This is a collection of conditon objects that can be used in combination
	/// with the controler.  
	/// </summary>
	public class Conditions
	{

		/// <summary>
		/// Creates a conditon that is based upon the equality of a object to items 
		/// at any point in an OR statement
		/// </summary>
		public static bool In (object a, params object[] objectListForOr  ) {
			foreach (object o in objectListForOr) {
				// Throws when a is null, so null cannot be tested for.
				if (a.Equals (o)) return true;
			}
			return false;
		}
	}
}
