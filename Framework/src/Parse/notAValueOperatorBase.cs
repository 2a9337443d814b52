using System;

namespace Framework.Parse
{
	/// <summary>
	/// Summary description for notAValueOperatorBase.
	/// </summary>
	[Serializable]
	public abstract class notAValueOperatorBase
	{
		/// <summary>
		/// These tokens only steer parsing and produce no value, so asking for their type throws.
		/// </summary>
		public System.Type GetReturnType(OperatorParams param)
		{
			throw new Exception("Not a value operator" , new object[0]);
		}
	}
}
