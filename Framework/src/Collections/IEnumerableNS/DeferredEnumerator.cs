/*
 * Wraps a forward-only enumerator so that it can also step backwards: every item pulled from the
 * source is stored in a list, and a position indexes into that list. MoveNext replays buffered
 * items before pulling a new one, while MovePrevious moves only within the buffer and never
 * touches the source. The NUnit fixture walks forward and back over three strings.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;

namespace Framework.Collections.IEnumerableNS
{
	public class DeferredEnumerator<baseType>:IEnumerator<baseType>
	{
		System.Collections.IEnumerator _source;
		System.Collections.ArrayList _list = new System.Collections.ArrayList();
		/// <summary>
		/// -1 means before the first item; reading Current there indexes -1 and throws.
		/// </summary>
		int _position = -1;


		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public DeferredEnumerator(System.Collections.IEnumerator source)
		{
			_source = source;
		}



		#region IEnumerator Members

		public baseType Current
		{
			get
			{

				return (baseType)_list[_position];
			
			}

		}

		public bool MoveNext()
		{
			// Replays an item already buffered, for example after a MovePrevious.
			if (_position < _list.Count-1) {
				_position ++;
				return true;
			}
			else if (_position == _list.Count-1) {
				if (_source.MoveNext()) {
					_list.Add (_source.Current);
					_position ++;
					return true;
				}
				else {
					// The position stays on the last item, so Current still returns it; the test
					// reads C after the false result.
					return false;
				}
			}
			else {
				// illegal state
				throw new Exception("did not unticippate this", new object[0]);
			}
		}

		public bool MovePrevious()
		{
			// Stops at index 0 instead of going back to -1, so Current stays valid on the first
			// item.
			if (_position > 0) {
				_position --;
				return true;
			}
			else {
				return false;
			}
		}

		public void Reset()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#endregion
	#region IDisposable Members

		public void Dispose()
		{
		}
		#endregion
	}

	[TestFixture]
	public class testDeferredEnumerator
	{
		[Test]
		public void test1 () {
			DeferredEnumerator<string> e;
			e = new DeferredEnumerator<string>(new string [] {"A","B","C"}.GetEnumerator());

			Assert.IsTrue (e.MoveNext());
			Assert.AreEqual ("A", e.Current);
			Assert.IsTrue (e.MoveNext());
			Assert.AreEqual ("B", e.Current);
			Assert.IsTrue (e.MovePrevious());
			Assert.AreEqual ("A", e.Current);
			Assert.IsFalse (e.MovePrevious());
			Assert.AreEqual ("A", e.Current);

			Assert.IsTrue (e.MoveNext());
			Assert.AreEqual ("B", e.Current);
			Assert.IsTrue (e.MoveNext());
			Assert.AreEqual ("C", e.Current);
			Assert.IsFalse (e.MoveNext());
			Assert.AreEqual ("C", e.Current);
			Assert.IsTrue (e.MovePrevious());
			Assert.AreEqual ("B", e.Current);

			Assert.IsTrue (e.MoveNext());
			Assert.IsFalse(e.MoveNext());
			Assert.AreEqual ("C", e.Current);
			

		}
	}
}
