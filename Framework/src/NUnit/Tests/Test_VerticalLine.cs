/*
 * Checks VerticalLine.Contains on a width-1 segment from (1,1) to (1,5), built in both endpoint
 * orders, with zero and unit tolerance. Width 1 gives no horizontal slack, so each horizontal hit
 * or miss follows from the tolerance alone.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using NUnit.Framework;
using LinearLine;

namespace NUnit.Tests
{
	/// <summary>
	/// Summary description for Test_VerticalLine.
	/// </summary>
	[TestFixture]
	public class Test_VerticalLine
	{
		private ArrayList TestLines;
		
		public Test_VerticalLine()
		{
			TestLines = new ArrayList();
			TestLines.Add(new VerticalLine(new System.Drawing.Point(1,1),new System.Drawing.Point(1,5),1));
			TestLines.Add(new VerticalLine(new System.Drawing.Point(1,5),new System.Drawing.Point(1,1),1));
		}

		[Test]
		public void ContainsWithNoSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (VerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(1,3);
				Assert.IsTrue(curLine.Contains(chkPoint,0));
			}
		}
		
		/// <summary>
		/// Tolerance 1 stretches the Y range from 1..5 to 0..6, so (1,0) and (1,6) hit.
		/// </summary>
		[Test]
		public void ContainsWithSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (VerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(1,3);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,1);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,5);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,0);
				Assert.IsTrue(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,6);
				Assert.IsTrue(curLine.Contains(chkPoint,1));
			}
		}
		
		/// <summary>
		/// With zero tolerance, (1,0) falls outside the Y range that starts at 1, and (2,3) and
		/// (0,3) are 1 from X 1, more than the stored width 0.
		/// </summary>
		[Test]
		public void NotContainsWithNoSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (VerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(1,0);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(6,0);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(2,3);
				Assert.IsFalse(curLine.Contains(chkPoint,0));

				chkPoint = new System.Drawing.Point(0,3);
				Assert.IsFalse(curLine.Contains(chkPoint,0));
			}

		}
		
		/// <summary>
		/// With tolerance 1, X 3 and X -1 are rejected because they lie 2 from the line, and Y -11
		/// is rejected because it is far below the widened range's low end of 0.
		/// </summary>
		[Test]
		public void NotContainsWithSurouding()
		{
			System.Drawing.Point chkPoint;
			foreach (VerticalLine curLine in TestLines)
			{
				chkPoint = new System.Drawing.Point(3,3);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(1,-11);
				Assert.IsFalse(curLine.Contains(chkPoint,1));

				chkPoint = new System.Drawing.Point(-1,3);
				Assert.IsFalse(curLine.Contains(chkPoint,1));
			}

		}
	}

}
