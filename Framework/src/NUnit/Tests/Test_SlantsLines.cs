/*
 * Checks NonVerticalLine.Contains on diagonal segments. The constructor builds a width-1 segment
 * from (1,1) to (5,5) and a width-5 segment from (1,1) to (10,10), each in both endpoint orders.
 * Each looping test applies its assertions to both orders. The tests cover hits and misses with
 * zero, unit and two-unit tolerance, the effect of width, and lines far from 45 degrees.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using NUnit.Framework;
using LinearLine;

namespace NUnit.Tests
{
	/// <summary>
	/// Summary description for Test_SlantsLines.
	/// </summary>
	[TestFixture]
	public class Test_SlantsLines
	{
		private ArrayList TestLines;
		private ArrayList TestLinesWidth;

		public Test_SlantsLines()
		{
			TestLines = new ArrayList();
			TestLines.Add(new NonVerticalLine(new System.Drawing.Point(1,1),new System.Drawing.Point(5,5),1));
			TestLines.Add(new NonVerticalLine(new System.Drawing.Point(5,5),new System.Drawing.Point(1,1),1));

			int Width = 5;
			TestLinesWidth = new ArrayList();
			TestLinesWidth.Add(new NonVerticalLine(new System.Drawing.Point(1,1),new System.Drawing.Point(10,10),Width));
			TestLinesWidth.Add(new NonVerticalLine(new System.Drawing.Point(10,10),new System.Drawing.Point(1,1),Width));

		}

		[Test]
		public void ContainsWithNoSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (NonVerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(3,3);
				Assert.IsTrue(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(1,1);
				Assert.IsTrue(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(5,5);
				Assert.IsTrue(curLine.Contains(chkPoint,0));
			}
		}

		/// <summary>
		/// With zero tolerance, a point one unit above or below the diagonal, such as (3,4), must
		/// miss even though its perpendicular distance is only about 0.71. Points one step past
		/// either end must miss too.
		/// </summary>
		[Test]
		public void NotContainsWithNoSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (NonVerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(3,4);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(3,2);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(1,0);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(5,6);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(0,0);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(6,6);
				Assert.IsFalse(curLine.Contains(chkPoint,0));
			}
		}

		/// <summary>
		/// Tolerance 2 must reach (0,0) and (6,6), about 1.41 beyond the ends along the diagonal,
		/// and (1,0), one unit below the start.
		/// </summary>
		[Test]
		public void ContainsWithSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (NonVerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(3,4);
				Assert.IsTrue(curLine.Contains(chkPoint,2));

				chkPoint = new System.Drawing.Point(1,0);
				Assert.IsTrue(curLine.Contains(chkPoint,2));

				chkPoint = new System.Drawing.Point(5,5);
				Assert.IsTrue(curLine.Contains(chkPoint,2));

				chkPoint = new System.Drawing.Point(0,0);
				Assert.IsTrue(curLine.Contains(chkPoint,2));

				chkPoint = new System.Drawing.Point(6,6);
				Assert.IsTrue(curLine.Contains(chkPoint,2));
			}
		}

		/// <summary>
		/// Tolerance 1 must still reject (3,5) and (3,1), two units off the line vertically, and
		/// (-1,-1) and (7,7), about 2.83 past the ends.
		/// </summary>
		[Test]
		public void NotContainsWithSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (NonVerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(3,5);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(3,1);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(-1,-1);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(7,7);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,-1);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(5,7);
				Assert.IsFalse(curLine.Contains(chkPoint,1));
			}
		}

		/// <summary>
		/// Width 5 with zero tolerance must accept (1,3), two units above the start, so the width
		/// widens the hit area on its own.
		/// </summary>
		[Test]
		public void ContainsWithNoSuroundingWithWidth()
		{
			System.Drawing.Point chkPoint;
			foreach (NonVerticalLine curLine in TestLinesWidth)
			{
				chkPoint = new System.Drawing.Point(1,1);
				Assert.IsTrue(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(10,10);
				Assert.IsTrue(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(5,5);
				Assert.IsTrue(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(1,3);
				Assert.IsTrue(curLine.Contains(chkPoint,0));
			}
		}

		/// <summary>
		/// With tolerance 3, a point 2 units from a shallow or a steep line must hit.
		/// </summary>
		[Test]
		public void ContainsShallowAndSteepWithSurouding()
		{
			// Shallow case: at X 49.8 the line is at Y 4.98, so the point sits 2.01 above it,
			// within tolerance 3.
			Assert.IsTrue(new NonVerticalLine(new System.Drawing.PointF(0,0),new System.Drawing.PointF(100,10),1).Contains(new System.Drawing.PointF(49.8f,6.99f),3));
			// Steep case: at X 3.01 the line's Y is 30.1, 20.1 below the point, but at Y 50.2 its
			// X is 5.02, only 2.01 away, so the tolerance must not be compared with the vertical
			// offset alone.
			Assert.IsTrue(new NonVerticalLine(new System.Drawing.PointF(0,0),new System.Drawing.PointF(10,100),1).Contains(new System.Drawing.PointF(3.01f,50.2f),3));
		}

	}
}
