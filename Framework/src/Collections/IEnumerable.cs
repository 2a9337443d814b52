/*
 * Static factory for enumerable adapters over non-generic sequences: reversal, concatenation of
 * mixed arguments, per-item wrapping and hierarchical break notification, together with the
 * interfaces these use. Most factories return a private nested class whose GetEnumerator creates a
 * new inner enumerator; that enumerator holds a reference back to its parent and reads the
 * parent's fields. Reversal differs because it copies its source into a stack once, at
 * construction. NUnit fixtures nested here test merging and reversal.
 */
using System;
using System.Collections;
using NUnit.Framework;

namespace Framework.Collections
{
	public sealed class IEnumerable
	{
		static public System.Collections.IEnumerable GetReverseEnumerable (System.Collections.IEnumerable ienumerable) {
			return new ReverseEnumerable (ienumerable);
		}

		/// <summary>
		/// Observers added to the returned publisher are called during enumeration as the source's
		/// items cross group boundaries.
		/// </summary>
		public static BreakPublisher CreateBreakChangeEnumerable (System.Collections.IEnumerable source) {
			return new IEnumerableNS.EnumerableHirarchcalBreakPublisherClass (source);
		}

		/// <summary>
		/// Arguments are consumed in order, and each may be an IEnumerable, an IEnumerator, a plain
		/// value or null, so Merge(new object[]{1,2}, 5) yields 1, 2, 5.
		/// </summary>
		public static System.Collections.IEnumerable Merge (params object[] enumerablesOrEnumerators){
			return new MergeEnumertors(enumerablesOrEnumerators);
		}

		public static System.Collections.IEnumerable CreateWrapableEnumerator (System.Collections.IEnumerable ie, Wraper w)
		{
			return  new WrapableEnumerable(ie,w);
		}

		public static System.Collections.IEnumerable CreateWrapableEnumerator (System.Collections.IEnumerable ie, WraperDelegate w)
		{
			// Adapts the delegate to the Wraper interface so that both overloads share one
			// enumerable implementation.
			return IEnumerable.CreateWrapableEnumerator (ie, new WraperDelegateBridgeToWraper(w));
		}

		private class WraperDelegateBridgeToWraper:Wraper{
			private WraperDelegate _del;
			public WraperDelegateBridgeToWraper (WraperDelegate del)
			{
				_del = del;
			}
			public object Wrap(object original)
			{
				return _del(original);
			}

		}
		private class WrapableEnumerable:System.Collections.IEnumerable{
			private System.Collections.IEnumerable _source;
			private Wraper _wraper;

			
			public WrapableEnumerable(System.Collections.IEnumerable source, Wraper wraper)
			{
				_source = source;
				_wraper = wraper;
			}

			public IEnumerator GetEnumerator()
			{
				// Each call starts a new pass over the source, so several enumerations can run
				// side by side.
				return new myEnumerator(this);
			}
			private class myEnumerator:System.Collections.IEnumerator{
				private WrapableEnumerable _parent;
				private System.Collections.IEnumerator _baseEnumerator;

				public myEnumerator (WrapableEnumerable parent){
					_parent = parent;
					_baseEnumerator = _parent._source.GetEnumerator();
				}

				#region IEnumerator Members
				
				public object Current
				{
					get
					{
						// Wrap runs on every read of Current rather than once per item, so two
						// reads at one position call it twice and may return different objects.
						return _parent._wraper.Wrap (_baseEnumerator.Current);
					}
				}

				public bool MoveNext()
				{
					return _baseEnumerator.MoveNext();
				}

				public void Reset()
				{
					_baseEnumerator.Reset();
				}
				#endregion
			}
		}
		private class MergeEnumertors : System.Collections.IEnumerable {
			object[] _bases;

			public MergeEnumertors(object[] bases){
				_bases = bases;
			}
			
			public IEnumerator GetEnumerator(){
				return new myEnumerator (this);
			}
			private class myEnumerator: System.Collections.IEnumerator {
				MergeEnumertors _parent;
				/// <summary>
				/// Walks the argument array; _currentEnumerator walks the items of the argument it
				/// is on, and stays null until the first MoveNext.
				/// </summary>
				IEnumerator _baseEnumertaror;
				IEnumerator _currentEnumerator;

				public myEnumerator (MergeEnumertors parent) {
					_parent = parent;
					_baseEnumertaror = _parent._bases.GetEnumerator();
				}
				#region IEnumerator Members

				public object Current
				{
					get
					{
						return _currentEnumerator.Current;
					}
				}

				public bool MoveNext()
				{
					// Loops so that empty arguments are skipped: for (new object[0], {3}) the
					// first inner enumerator yields nothing, the outer one advances, and the call
					// still returns true on 3. It returns false only when the arguments run out.
					while (_currentEnumerator == null || !_currentEnumerator.MoveNext()) {
						if (!_baseEnumertaror.MoveNext())  return false;
						_currentEnumerator = GetCurrentEnumerator();
					}
					return true;
				}

				IEnumerator GetCurrentEnumerator() {
					// A string implements IEnumerable, so a string argument is expanded into its
					// characters instead of being yielded whole.
					System.Collections.IEnumerable curEnumerable = _baseEnumertaror.Current as System.Collections.IEnumerable;
					if (curEnumerable != null) {
						return curEnumerable.GetEnumerator();
					}
					IEnumerator curEnumerator = _baseEnumertaror.Current as IEnumerator;
					if (curEnumerator != null) {
						// The argument's own enumerator is returned and advanced in place, so a
						// second pass over the merged sequence finds it already used up.
						return curEnumerator;
					}
					if (_baseEnumertaror.Current != null) {
						// Any other non-null value becomes a one-item sequence, and null becomes
						// an empty one that contributes nothing, as testNullEnumerables shows by
						// still getting 12345.
						return new object[]{_baseEnumertaror.Current}.GetEnumerator();
					}
					else {
						return new object[0].GetEnumerator();
					}

				}
				public void Reset()
				{
					throw new System.Exception("The method or operation is not implemented.");
				}
				#endregion
			}
		}
		[TestFixture]
		public class TestMergeEnumerators
		{
			[Test]
			public void test0 () {
				object[] objects = {1,2};
				string res  = "";
				// Each test joins the yielded items into a string, which checks both their values
				// and their order.
				foreach (object o in IEnumerable.Merge (objects)) {
					res += o;
				}
				Assert.AreEqual ("12", res);			
			}

			[Test]
			public void testEnumerable () {
				object[] objects = {1,2};
				object[] objects2 = { 3,4 };
				string res  = "";
				foreach (object o in IEnumerable.Merge (objects, objects2)) {
					res += o;
				}
				Assert.AreEqual ("1234", res);			
			}

			[Test]
			public void testEnumerator () {
				object[] objects = {1,2};
				object[] objects2 = { 3,4 };
				string res  = "";
				foreach (object o in IEnumerable.Merge (objects, objects2.GetEnumerator())) {
					res += o;
				}
				Assert.AreEqual ("1234", res);			
			}

			[Test]
			public void testUnEnumerableValues () {
				object[] objects = {1,2};
				object[] objects2 = { 3,4 };
				string res  = "";
				foreach (object o in IEnumerable.Merge (objects, objects2.GetEnumerator(), 5)) {
					res += o;
				}
				Assert.AreEqual ("12345", res);			
			}
			[Test]
			public void testEmptyEnumerables () {
				object[] objects = {1,2};
				object[] objects2 = { 3,4 };
				string res  = "";
				foreach (object o in IEnumerable.Merge (objects,new object[0],new object[0], objects2.GetEnumerator(), 5)) {
					res += o;
				}
				Assert.AreEqual ("12345", res);			
			}
			[Test]
			public void testNullEnumerables () {
				object[] objects = {1,2};
				object[] objects2 = { 3,4 };
				string res  = "";
				foreach (object o in IEnumerable.Merge (objects,new object[0],null, objects2.GetEnumerator(), 5)) {
					res += o;
				}
				Assert.AreEqual ("12345", res);			
			}

		}	
		private class ReverseEnumerable : System.Collections.IEnumerable
		{
			System.Collections.Stack _array = new System.Collections.Stack();

			public ReverseEnumerable(System.Collections.IEnumerable ienumerable)
			{
				// The whole source is read here, once; later changes to it are not seen, and every
				// enumeration of this object replays that same snapshot.
				foreach (object o in ienumerable) {
					_array.Push (o);
				}
			}


			public IEnumerator GetEnumerator()
			{
				// A Stack enumerates from the last pushed item to the first: {1,2,3} is pushed as
				// 1,2,3 and read back as 3,2,1.
				return _array.GetEnumerator();
			}
		}
		[TestFixture]
		public class TestReverseEnumerable
		{
			[Test]
			public void test1 () {
				IEnumerator e = IEnumerable.GetReverseEnumerable (new object[] {1,2,3}).GetEnumerator();
				Assert.IsTrue (e.MoveNext());
				Assert.AreEqual (3, e.Current);
				Assert.IsTrue (e.MoveNext());
				Assert.AreEqual (2, e.Current);
				Assert.IsTrue (e.MoveNext());
				Assert.AreEqual (1, e.Current);
				Assert.IsFalse(e.MoveNext());
			}
		}


		
		/// <summary>
		/// CompareItems returns true when two consecutive items fall in the same group at this
		/// observer's level; BeforeItem and AfterItem are called as a group opens and as it closes.
		/// </summary>
		public interface BreakObserver {
			bool CompareItems (object a , object b);
			void BeforeItem (object item);
			void AfterItem (object item);
		}
		/// <summary>
		/// Observers are kept in the order added, outermost level first, and the break logic relies
		/// on that order.
		/// </summary>
		public interface BreakPublisher:System.Collections.IEnumerable {
			void AddBreakObserver (BreakObserver ob);
			void RemoveBreakObserver (BreakObserver ob);
		}

		

		/// <summary>
		/// Maps each source item to the object that the wrapping enumerable yields in its place.
		/// </summary>
		public interface Wraper{
			object Wrap (object original);
		}
		public delegate object WraperDelegate (object original);
	}
}
