using System;

namespace Framework.Parse
{
	/// <summary>
	/// Summary description for DecimalOperatorBase.
	/// </summary>
	[Serializable]
	public abstract class DecimalOperatorBase
	{
		/// <summary>
		/// Every operator on this base returns decimal.
		/// </summary>
		public System.Type GetReturnType(OperatorParams param)
		{
			return typeof(Decimal);
		}
	}
}
