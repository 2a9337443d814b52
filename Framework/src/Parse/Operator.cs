/*
 * Registry and argument stack for the expression parser. OperatorsCaseInSensitive keeps an ordered
 * list of OperatorFactory entries and resolves a name by asking each in turn. Plain iParseOperator
 * functions join it wrapped in OldOpreatorRapper, which compares names case-insensitively and
 * forwards evaluation to the wrapped function. A function's Calc receives an OperatorParamsClass,
 * a cursor-based stack it pops arguments from, whose Reset can bring back every pushed value.
 */
using System;
using NUnit.Framework;

namespace Framework.Parse
{
	using System.Collections;

	internal class OperatorsCaseInSensitive : iOperators
	{
		private ArrayList _operators = new ArrayList();
		
		#region iOperators Members

		/// <summary>
		/// Factories are asked in registration order and the first match wins, so a name registered
		/// twice resolves to the earlier entry. An unknown name gives null.
		/// </summary>
		public internalOperator this[string OperatorName]
		{
			get
			{
				foreach(OperatorFactory pOperator in _operators)
				{
					internalOperator newOperator  = null;
					if ( (newOperator = pOperator.GetOperatorFor(OperatorName)) != null)
						return newOperator;
				}
				return null;
			}
		}

		public void Add(iParseOperator pOperator, tokEnum tokType)
		{
			// The wrapper makes a plain function usable as a factory in the same list as native
			// factories.
			_operators.Add(new OldOpreatorRapper(parse.CheckSerializable(pOperator),tokType));
		}

        public void Add(OperatorFactory op)
        {
            _operators.Add(op);
        }

		public void AddYourOperatorsTo(OperatorsCollector collector)
		{
			foreach(OperatorFactory pOperator in _operators)
			{
				pOperator.AddYourOperatorsTo(collector);
			}
		}


		#endregion
	}


	/// <summary>
	/// Serves as its own factory: a matching lookup returns this same instance, so every use of a
	/// name shares one wrapped operator object.
	/// </summary>
	[Serializable]
	internal class OldOpreatorRapper : internalOperator, OperatorFactory
	{
		#region membes
		private iParseOperator _originalOperator;
		private tokEnum _tokType;
		#endregion

		public OldOpreatorRapper(iParseOperator po, tokEnum tokType)
		{
			_originalOperator = po;
			_tokType = tokType;
		}

		#region internalOperator Members

		public tokEnum tokType
		{
			get
			{
				return _tokType;
			}
		}

		public object calc(OperatorParams val)
		{
			return _originalOperator.Calc(val);
		}

        public System.Type GetReturnType(OperatorParams param)
        {
            return _originalOperator.GetReturnType(param);
        }


		#endregion

		#region OperatorFactory Members

		public internalOperator GetOperatorFor(string expressionName)
		{
			// Names match after ToUpperInvariant on both sides, whatever the current culture.
			if (expressionName.ToUpperInvariant() == _originalOperator.Operator.ToUpperInvariant())
				return this;

			return null;
		}

		public override string ToString() 
		{
			return _originalOperator.ToString();
		}


		#endregion

		/// <summary>
		/// Reports the name in its declared casing, even though lookup ignores case.
		/// </summary>
		public void AddYourOperatorsTo(OperatorsCollector collector)
		{
			collector.AddOperator(_originalOperator.Operator);
		}

		public string Name
		{
			get
			{
				return _originalOperator.Operator;
			}
		}

	}
	/// <summary>
	/// Argument stack whose count is a cursor into _values: popping moves the cursor without
	/// removing items, and pushing inserts at the cursor, so Reset can restore every pushed value.
	/// </summary>
	[Serializable]
	public class OperatorParamsClass : OperatorParams, IEnumerable
	{
		#region IEnumerator class
		/// <summary>
		/// Walks from the parent's cursor toward index 0 without moving that cursor. MoveNext
		/// decrements first, so the first Current is the value the next Pop would return.
		/// </summary>
		class myEnumerator : System.Collections.IEnumerator
		{
			OperatorParamsClass _parent;
			int _index;
			public myEnumerator(OperatorParamsClass parent)
			{
				_parent = parent;
				Reset();
			}

			#region IEnumerator Members

			public object Current
			{
				get
				{
					return (_parent._values[_index] as Value).GetValue();
				}
			}

			public bool MoveNext(				)
			{
				return (--_index)>= 0;
			}

			public void Reset()
			{
				_index = _parent._index;
			}

			#endregion
		}
		#endregion

		private ArrayList _values = new ArrayList();

		#region Test
		[TestFixture]
		public class Test 
		{
			[Test]
			public void testEnumerator()
			{
				string s = "dana mira lior";
				OperatorParamsClass val = new OperatorParamsClass();
				foreach(string p in s.Split(' '))
				{
					val.Push(new StringValueClass(p));
				}
				string res = "";
				int counter = 0;
				foreach(string v in val)
				{
					res += v + " ";
					counter ++ ;
				}
				Assert.AreEqual(3,counter);
				Assert.AreEqual("lior mira dana ",res);
			}
		}

		#endregion
		#region OperatorParams Members

		private int _index;
		/// <summary>
		/// Inserting at the cursor keeps popped values above it: push A and B, pop B, then push C
		/// gives A, C, B with the cursor at 2, and Reset then restores all three.
		/// </summary>
		public void Push(Value o)
		{
			_values.Insert(_index, o);
			_index ++;
		}

		public object Pop()
		{
			return PopValueObject().GetValue();
		}

		public Value PopValueObject()
		{
			// An empty pop throws and leaves the cursor at 0.
			if (_index == 0)
				throw new Exception("Not enough paramenters");
			_index--;
			
			return _values[_index] as Value;
		}

		public int Count
		{
			get
			{
				return _index;
			}
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new myEnumerator(this);
		}

		/// <summary>
		/// Moves the cursor to the end of the list, making every stored value poppable again.
		/// </summary>
		public void Reset()
		{
			_index = _values.Count;
		}

        /// <summary>
        /// paramNumber counts from the top of the full list and ignores the cursor: 1 is its
        /// topmost value.
        /// </summary>
        public Type GetReturnTypeOf(int paramNumber)
        {
            // With A, B and C stored, 1 gives C's type. A number of 0 or beyond the count throws
            // ArgumentOutOfRangeException.
            return ((Value)_values[_values.Count-paramNumber]).GetReturnType();
        }

        #endregion
    }
}
