using System;

namespace Framework.Parse
{
	/// <summary>
	/// Summary description for boolOperatorBase.
	/// </summary>
	[Serializable]
	public abstract class boolOperatorBase
	{
		/// <summary>
		/// Every operator on this base returns bool, whatever its operands.
		/// </summary>
		public System.Type GetReturnType(OperatorParams param)
		{
			return typeof(bool);
		}
	}
}
