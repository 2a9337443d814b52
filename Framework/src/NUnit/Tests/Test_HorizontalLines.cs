/*
 * Checks HorizontalLine.Contains against one segment from (1,1) to (5,1) of width 1. The
 * constructor builds it twice with the endpoints swapped, and every test loops over both copies,
 * so each assertion also requires a result that does not depend on endpoint order. The tests pair
 * zero and unit tolerance with expected hits and misses.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LinearLine;
using NUnit.Framework;

namespace NUnit.Tests
{
	/// <summary>
	/// Summary description for Test_HorizontalLines.
	/// </summary>
	[TestFixture]
	public class Test_HorizontalLines
	{
		/// <summary>
		/// Two copies of the same segment, one per endpoint order, read back as HorizontalLine by
		/// every test.
		/// </summary>
		private ArrayList TestLines;

		public Test_HorizontalLines()
		{
			TestLines = new ArrayList();
			TestLines.Add(new HorizontalLine(new System.Drawing.Point(1,1),new System.Drawing.Point(5,1),1));
			TestLines.Add(new HorizontalLine(new System.Drawing.Point(5,1),new System.Drawing.Point(1,1),1));
		}

		/// <summary>
		/// The middle and both end points must hit with zero tolerance, so the ends count as part
		/// of the segment.
		/// </summary>
		[Test]
		public void ContainsWithNoSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (HorizontalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(3,1);
				Assert.IsTrue(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(1,1);
				Assert.IsTrue(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(5,1);
				Assert.IsTrue(curLine.Contains(chkPoint,0));
			}
		}

		/// <summary>
		/// With zero tolerance, points one unit past either end along the line, or one unit above
		/// or below the middle and each end, must all miss.
		/// </summary>
		[Test]
		public void NotContainsWithNoSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (HorizontalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(0,1);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(6,1);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(3,0);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(3,2);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(1,2);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(1,0);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(5,2);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(5,0);
				Assert.IsFalse(curLine.Contains(chkPoint,0));
			}
		}

		/// <summary>
		/// Tolerance 1 must reach one unit past the ends and one unit off the line, including
		/// corner points such as (0,0), about 1.41 from the end (1,1), so the accepted region must
		/// cover those corners and not only a radius of 1 around the segment.
		/// </summary>
		[Test]
		public void ContainsWithSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (HorizontalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(0,1);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(0,0);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(2,2);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(6,1);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(6,0);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(6,2);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(3,2);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(3,0);
				Assert.IsTrue(curLine.Contains(chkPoint,1));
			}
		}

		/// <summary>
		/// Tolerance 1 must stop short of two units: rows 3 and -1 and columns -1 and 7 lie just
		/// outside the accepted region.
		/// </summary>
		[Test]
		public void NotContainsWithSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (HorizontalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(3,3);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(3,-1);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(-1,0);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,3);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,-1);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(5,3);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(5,-1);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(7,1);
				Assert.IsFalse(curLine.Contains(chkPoint,1));
			}
		}

	}
}
