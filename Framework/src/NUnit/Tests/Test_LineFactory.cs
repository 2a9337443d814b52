/*
 * Checks that LineFactory.CreateNewLine returns the matching line type for each orientation: a
 * shared X expects a VerticalLine, a shared Y a HorizontalLine, and a 45-degree diagonal a
 * NonVerticalLine. Each test also asserts that the other two types do not match, so the three
 * results must be distinct types.
 */
using System.Windows.Forms;
using LinearLine;
using NUnit.Framework;

namespace NUnit.Tests
{
	/// <summary>
	/// Summary description for Test_LineFactory.
	/// </summary>
	[TestFixture]
	public class Test_LineFactory
	{
		[Test]
		public void TestVerticalLine()
		{
			System.Drawing.Point Pt1, Pt2;
			Pt1 = new System.Drawing.Point(0,0);
			Pt2 = new System.Drawing.Point(0,10);
			IAlgebricShape Line = LineFactory.CreateNewLine(Pt1,Pt2);

			Assert.IsTrue(Line is VerticalLine);
			Assert.IsFalse(Line is NonVerticalLine);
			Assert.IsFalse(Line is HorizontalLine);
		}

		[Test]
		public void TestNonVerticalLine()
		{
			System.Drawing.Point Pt1, Pt2;
			Pt1 = new System.Drawing.Point(0,0);
			Pt2 = new System.Drawing.Point(10,10);
			// Neither coordinate is shared here, which is the case the other two tests exclude.
			IAlgebricShape Line = LineFactory.CreateNewLine(Pt1,Pt2);

			Assert.IsFalse(Line is VerticalLine);
			Assert.IsTrue(Line is NonVerticalLine);
			Assert.IsFalse(Line is HorizontalLine);
		}

		[Test]
		public void TestHorizontalLine()
		{
			System.Drawing.Point Pt1, Pt2;
			Pt1 = new System.Drawing.Point(0,0);
			Pt2 = new System.Drawing.Point(10,0);
			IAlgebricShape Line = LineFactory.CreateNewLine(Pt1,Pt2);

			Assert.IsFalse(Line is VerticalLine);
			Assert.IsFalse(Line is NonVerticalLine);
			Assert.IsTrue(Line is HorizontalLine);
		}
	}
}
