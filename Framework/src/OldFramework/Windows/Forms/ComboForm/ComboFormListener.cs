/*
 * Groups the interfaces of a combo form. They cover listeners for opening and closing, comparable
 * items with a display string and a result string, a source of the combo's screen rectangle, and
 * filtering of objects against a string into a list.
 */
namespace Framework.OldFramework.Windows.Forms.ComboForm {
	using System;

	/// <summary>
	/// Summary description for ComboFormListener.
	/// </summary>
	public interface ComboFormListener {
		void ComboOpened();
		void ComboClosed();
	}
	public interface IComboFormPresentableObject : IComparable {
		string stringToShow { get; }
		string resultString { get;}
	}
	public interface IComboHelperUser {
		System.Drawing.Rectangle GetComboRectangleAcordingToScreen();
	}
	public interface IFilterServer {
		System.Collections.IList filterList(string acordingToString);
	}
	public interface IFilterTool {
		bool IsValid(object o, string acordingToThisString);
		void CheckAndAdd(object o, string acordingToThisString, System.Collections.IList toThisList);	
	}
}
