using System;

namespace Framework.Parse
{
	/// <summary>
	/// Summary description for stringOperatorBase.
	/// </summary>
	[Serializable]
	public abstract class stringOperatorBase
	{
		/// <summary>
		/// Every operator on this base returns string.
		/// </summary>
		public System.Type GetReturnType(OperatorParams param)
		{
			return typeof(string);
		}
	}
}
