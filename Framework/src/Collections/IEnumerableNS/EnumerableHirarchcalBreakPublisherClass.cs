/*
 * Yields a source's items unchanged while telling registered break observers where runs of
 * consecutive items begin and end, as in a multi-level control-break report. Observers form levels
 * in the order they were added, outermost first. Before each MoveNext returns, it compares the new
 * item with the previous one. It calls AfterItem with the previous item from the innermost level
 * out to the outermost level that changed, then BeforeItem with the new item from that level
 * inward. The first item opens every level, and the end of a non-empty source closes every level.
 */
using System.Collections;
using NUnit.Framework;
using Framework.Collections;

namespace Framework.Collections.IEnumerableNS
{
	internal class EnumerableHirarchcalBreakPublisherClass: IEnumerable.BreakPublisher
	{
		System.Collections.IEnumerable _source;
		System.Collections.ArrayList _breakObservers = new System.Collections.ArrayList();

		public EnumerableHirarchcalBreakPublisherClass (System.Collections.IEnumerable source) {
			_source = source;
		}
		public void AddBreakObserver(IEnumerable.BreakObserver ob)
		{
			this._breakObservers.Add (ob);
		}

		public void RemoveBreakObserver(IEnumerable.BreakObserver ob)
		{
			this._breakObservers.Remove (ob);
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new myEnumerator(this);
		}
		private class myEnumerator:IEnumerator{
			EnumerableHirarchcalBreakPublisherClass _parent;
			IEnumerator _source;

			/// <summary>
			/// Item from the last successful MoveNext; it is handed to AfterItem and compared
			/// against the new item.
			/// </summary>
			object _prevItem;
			/// <summary>
			/// True until the first item is read; it decides whether that item opens all levels and
			/// whether the end closes them, so an empty source produces no observer calls.
			/// </summary>
			bool _first = true;
			public myEnumerator(EnumerableHirarchcalBreakPublisherClass parent)
			{
				_parent = parent;
				// Reset also sets up _source, so the constructor depends on it.
				Reset();
			}


			#region IEnumerator Members

			public object Current
			{
				get
				{
					return _source.Current;
				}
			}

			public bool MoveNext()
			{
				if (_source.MoveNext()) {
					if (_first) {
						DoValueBeforeFor (null);
						_first = false;
					}
					else {

						CheckIfValueChanged();
					}
					// Stored only after the observers have run, because they still need the
					// previous item while handling the current one.
					_prevItem = _source.Current;
					return true;
				}
				else {
					if (!_first) {
					DoValueAfterFor (null);
					}
					return false;
				}
			}

			private void CheckIfValueChanged() 
			{
				IEnumerable.BreakObserver bo = null;
				// Only the outermost observer whose CompareItems returns false matters, and every
				// level inside it counts as changed. For aA3 then aB1, level 0 matches and level 1
				// differs, so levels 2 and 1 close (a 3, a A) and then levels 1 and 2 open (b B, b
				// 1).
				if ((bo = FindChangedObserver()) == null) return;

				// write the after statments for all the observed variables from the inner most to the outer most
				// that changed
				DoValueAfterFor  (bo);
				// write the before statements for all the observed variable from outer-most to the inner most 
				// staring at the one that changed
				DoValueBeforeFor (bo);
			}

			private void DoValueBeforeFor (IEnumerable.BreakObserver changedObserver) {
				bool writeThis= false;
				foreach (IEnumerable.BreakObserver bo in this._parent._breakObservers) {
					// Null means every level; otherwise the flag turns on at the changed observer
					// and stays on for the inner levels after it.
					if (bo == changedObserver || changedObserver == null) writeThis = true;
					if (writeThis) bo.BeforeItem (_source.Current);
				}
			}
			/// This method goes in reverse because it needs to go from inner most to outer most
			private void DoValueAfterFor (IEnumerable.BreakObserver changedObserver)
			{
				// Iterates a reversed snapshot, innermost first, and stops after the changed
				// observer; with null no observer matches, so every level is closed.
				foreach (IEnumerable.BreakObserver bo in IEnumerable.GetReverseEnumerable(_parent._breakObservers)){
						bo.AfterItem (_prevItem);
					if (bo == changedObserver)  return;
				}
			}

			private IEnumerable.BreakObserver FindChangedObserver ()
			{
				foreach (IEnumerable.BreakObserver ob in this._parent._breakObservers) {
					if (!ob.CompareItems (_prevItem, _source.Current)) return ob;
				}
				return null;
			}

			public void Reset()
			{
				_first = true;
				// Takes a new enumerator from the parent's source on each reset.
				_source = _parent._source.GetEnumerator();
			}
			#endregion
		}
		
		#endregion
	}

	[TestFixture]
	public class TestEnumerableHirarchicalTest
	{
		
		System.Collections.ArrayList _result;

		[SetUp]
		public void SetUp () {
			_result = new ArrayList();
		}


		[Test]
		public void Test1 () {
			EnumerableHirarchcalBreakPublisherClass  enumerable = new EnumerableHirarchcalBreakPublisherClass  (
				new string [] { "aA1", "aA1", "aA1" ,"aA2","aA2","aA3","aB1","aB1","aC1","aC2","bC2","cD3" });

			// Adding observers for characters 0, 1 and 2 in that order makes the first character
			// the outermost level.
			enumerable.AddBreakObserver (new myBreakObserver (this,0));//chars corispond first index 0, second 1 and so on
			enumerable.AddBreakObserver (new myBreakObserver (this,1));
			enumerable.AddBreakObserver (new myBreakObserver (this,2));
			foreach (string s in enumerable) {
				_result.Add (s);
			}

			// Each "b x" or "a x" entry is a callback plus the compared character of the item it
			// received; plain entries are the items themselves, which come after the callbacks
			// made by their own MoveNext.
			string[] result = {
								  "b a","b A","b 1","aA1","aA1","aA1","a 1","b 2","aA2","aA2","a 2",
												   "b 3","aA3","a 3","a A","b B","b 1","aB1","aB1","a 1",
												   "a B","b C","b 1","aC1","a 1","b 2","aC2","a 2",
												   "a C","a a","b b","b C","b 2","bC2","a 2","a C",
												   "a b","b c","b D","b 3","cD3","a 3","a D","a c"};

			Assert.AreEqual (result, _result.ToArray());
		}
		private class myBreakObserver:IEnumerable.BreakObserver{
			private TestEnumerableHirarchicalTest _parent;
			private int _charToCompare;

			public myBreakObserver ( TestEnumerableHirarchicalTest parent, int charToCompare){
				_parent = parent;
				_charToCompare = charToCompare;
			}
			#region BreakObserver Members

			public bool CompareItems(object o1, object o2)
			{
				string s1 = o1.ToString();
				string s2 = o2.ToString();
				return s1[_charToCompare] == s2[_charToCompare];
			}

			public void BeforeItem(object item)
			{
				_parent._result.Add("b "+ item.ToString()[_charToCompare]);
			}

			public void AfterItem(object item)
			{

				_parent._result.Add("a "+ item.ToString()[_charToCompare]);
			}

			#endregion
		}
	}
}
