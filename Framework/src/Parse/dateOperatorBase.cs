using System;

namespace Framework.Parse
{
	/// <summary>
	/// Summary description for dateOperatorBase.
	/// </summary>
	[Serializable]
	abstract public class dateOperatorBase
	{
		/// <summary>
		/// Every operator on this base returns DateTime.
		/// </summary>
		public System.Type GetReturnType(OperatorParams param)
		{
			return typeof(DateTime);
		}
	}
}
