namespace Framework.FormEditor {
	using System.Drawing;

	/// <summary>
	/// Summary description for MarkedElement.
	/// </summary>
	public interface MarkedElement {
		bool Contains(PointF point);
		PointF Location { get; set;}
		void Mark(MarkedParent markedParent, User user);
		void UnMark();
	}
}
