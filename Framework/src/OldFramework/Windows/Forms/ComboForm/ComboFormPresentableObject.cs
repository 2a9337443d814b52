using System;
namespace Framework.OldFramework.Windows.Forms.ComboForm
{
	/// <summary>
	/// Pairs the text shown in the list with the text inserted when it is chosen.
	/// </summary>
	public class ComboFormPresentableObject : IComboFormPresentableObject,IComparable 
	{
		private string _s;
		private string _r;
		public ComboFormPresentableObject( string stringToShow, string resultString) 
		{
			_s = stringToShow;
			_r = resultString;

		}
		#region IcomboFormPresentableObject Members
		public string stringToShow 
		{
			get 
			{
				return _s;
			}
		}
		public string resultString 
		{
			get 
			{
				return _r;
			}
		}
		#endregion
		#region overidden functions from object
		/// <summary>
		/// Equality, hashing and ordering use only the display text. obj must be a
		/// ComboFormPresentableObject.
		/// </summary>
		public override bool Equals(object obj)
		{
			return ((ComboFormPresentableObject)obj)._s == _s;
		}

		public override int GetHashCode()
		{
			return _s == null ? 0 : _s.GetHashCode ();
		}
		#endregion
		#region IComparable Members

		public int CompareTo(object obj)
		{
			return _s.CompareTo(((ComboFormPresentableObject)obj)._s);
		}

		#endregion
	}
}
