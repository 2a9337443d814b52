namespace Framework.FormEditor {
	using System.Drawing;
	using Framework.UI.Positioning;

	/// <summary>
	/// Summary description for Line.
	/// </summary>
	public interface Line  {
		PointF A { get;set;}
		PointF B { get;set;}
	}
}
