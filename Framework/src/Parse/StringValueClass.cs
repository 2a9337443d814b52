/*
 * Three Value kinds for the expression parser: quoted string literals, decimal literals and
 * operator applications. Each literal class has a nested Factory whose CreateValue returns a new
 * value when the token text matches and null otherwise. OperatorValueClass holds an operator and a
 * parameter list that is consumed by popping, so GetValue, GetReturnType and GetExpression each
 * call _params.Reset() first. GetExpression rebuilds source text in one of two forms. The infix
 * form is "a Name b" for binary input, with parse.WhatToDoWhenTokensMeet deciding when a child
 * operator gets parentheses. The prefix form is "Name (a,b)".
 */
using System;
using Framework.FrameWorkTypes;

namespace Framework.Parse
{
	[Serializable]
	public class StringValueClass:Value
	{
		string _o;

		public StringValueClass(string value)
		{
			_o=value;
		}

		public class Factory:ValueFactory
		{
			public Value CreateValue(string text)
			{
				// The text must start with a quote and end with one of the listed suffixes. For
				// example, "'abc'" becomes "abc'" after Substring(1), and removing the last quote
				// leaves "abc".
				if (text.StartsWith("'"))
				{
					if (text.EndsWith("h")||
						text.EndsWith("H")||
						text.EndsWith("HEB")||
						text.EndsWith("Heb")||
						text.EndsWith("'"))
					{
						string workingString=text.Substring(1);
						return new StringValueClass(workingString.Remove(workingString.LastIndexOf("'"),1));
					}
				}
				return null;
			}
		}

		#region Value Members

		public object GetValue()
		{
			return _o;
		}

		/// <summary>
		/// Embedded quotes are doubled so the text can be read back, so da'na becomes 'da''na'. An
		/// H suffix is added when any character from the listed set occurs.
		/// </summary>
		public string GetExpression()
		{
			string returnValue="'"+_o.Replace("'","''")+"'";
			if (FrameWorkTypes.String.Contains(returnValue,"àáâãäåæçèéëìîðñòôö÷øùúõóêíõ".ToCharArray()))
			{
				returnValue+="H";
			}
			return returnValue;
		}

		public Type GetReturnType()
		{
			return typeof(string);
		}

		#endregion
	}

	[Serializable]
	public class DecimalValueClass:Value
	{
		decimal _o;

		public DecimalValueClass(decimal value)
		{
			_o=value;
		}

		public class Factory:ValueFactory
		{
			public Value CreateValue(string text)
			{
				// Only the first character is checked, so the text must be non-empty.
				// decimal.Parse still throws on input such as "1a". For example, "-1.5" parses to
				// -1.5 under the invariant culture.
				if (FrameWorkTypes.String.Contains("1234567890+-",text[0]))
				{
					return new DecimalValueClass(decimal.Parse(text,System.Globalization.CultureInfo.InvariantCulture));
				}
				return null;
			}
		}

		#region Value Members

		public object GetValue()
		{
			return _o;
		}

		public string GetExpression()
		{
			// The invariant culture always writes a dot separator, which is the form the Factory
			// above parses.
			return _o.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public Type GetReturnType()
		{
			return typeof(decimal);
		}

		#endregion
	}

	[Serializable]
	public class OperatorValueClass:Value
	{
		/// <summary>
		/// This flag is static, so once AlwaysShowSograim runs it affects every instance. From then
		/// on, an operator with no parameters renders as "Name ()" instead of "Name ".
		/// </summary>
		private static bool _allwayShowSograim;

		[NUnit.Framework.TestFixture]
		public class TestGetExpression
		{
			parse _p;
			[NUnit.Framework.SetUp]
			public void SetUp()
			{
				_p=parse.Standard();
			}

			[NUnit.Framework.Test]
			public void Test1()
			{
				this.AssertStructure("SubString ('1234','1')");
			}
			[NUnit.Framework.Test]
			public void Test2()
			{
				_p.Assert(-1,"- (1)");
			}
			[NUnit.Framework.Test]
			public void Test5()
			{
				this.AssertStructure("'12345' Contains '12'");
			}
			

			[NUnit.Framework.Test]
			public void test4 ()
			{
				_p.Assert(6,"2 * (1 + 2)");
			}

			[NUnit.Framework.Test]
			public void test6 ()
			{
				_p.Assert(4,"2 * 1 * 2");
			}

			[NUnit.Framework.Test]
			public void test7 ()
			{
				_p.Assert(20,"2 * 2 + 4 * 4");
			}

			void AssertResult (string s)
			{
				Value v=_p.Parce(s);
				NUnit.Framework.Assert.AreEqual(_p.CalcParcedValue(v),_p.calc(v.GetExpression()));

			}
			/// <summary>
			/// Round trip: the rebuilt expression must equal the input exactly, spacing included.
			/// </summary>
			void AssertStructure(string s)
			{
				Value v=_p.Parce(s);
				NUnit.Framework.Assert.AreEqual(s,v.GetExpression());
			}
		}

		public static void AlwaysShowSograim()
		{
			_allwayShowSograim=true;
		}

		/// <summary>
		/// An operator may render itself. Returning null falls back to the generic forms, and
		/// AllowBinaryOutput then decides whether the infix form is still allowed.
		/// </summary>
		public interface WritesItsOwnExpression
		{
			string WriteExpressionOrReturnNullIfYouDontWonna(OperatorParamsClass parameters,bool binaryInput);
			bool AllowBinaryOutput{get;}
			void TheseAreYourParams(OperatorParamsClass param);
		}

		private internalOperator _operator;
		private OperatorParamsClass _params;
		private bool _binaryInput;

		public OperatorValueClass(internalOperator op,OperatorParamsClass param,bool binaryInput)
		{
			this._operator=op;
			this._params=param;
			this._binaryInput=binaryInput;
			// Operators that render themselves get their parameters once, at construction.
			if (_operator is WritesItsOwnExpression)
			{
				((WritesItsOwnExpression)_operator).TheseAreYourParams(param);
			}
		}

		#region Value Members

		public Type GetReturnType()
		{
			_params.Reset();
			return _operator.GetReturnType(_params);
		}

		public object GetValue()
		{
			_params.Reset();

			return _operator.calc(_params);
		}

		public string GetExpression()
		{
			_params.Reset();

			WritesItsOwnExpression writesItsExpression=_operator as WritesItsOwnExpression;
			bool binaryInput=this._binaryInput;

			if (writesItsExpression!=null)
			{
				// The original _binaryInput is passed here. Only the local copy below can be
				// narrowed by AllowBinaryOutput.
				string expres=writesItsExpression.WriteExpressionOrReturnNullIfYouDontWonna(_params,_binaryInput);
				if (expres!=null)
					return expres;

				if (binaryInput)
					binaryInput=writesItsExpression.AllowBinaryOutput;

			}
		
			if (binaryInput)
			{
				return GetBinaryExpression().Trim();
			}
			return GetNormalExpression().Trim();
		}

		/// <summary>
		/// A child renders itself for a binary parent. Non-binary children use their normal
		/// expression. For a binary child, the token comparison, whose argument order depends on
		/// the operand side, picks the bare form; otherwise the child is wrapped as "(...) ". In
		/// "(1 + 1 - 1)  * 1", the left operand gives "(1 + 1 - 1) ", and appending " * " produces
		/// the double space.
		/// </summary>
		internal string GetExpressionForABinaryParent(tokEnum parentTok,bool rightOperand)
		{
			_params.Reset();

			if (!_binaryInput)
				return GetExpression();

			if (rightOperand ? parse.WhatToDoWhenTokensMeet(parentTok,_operator.tokType)==whatToDo.brackets : parse.WhatToDoWhenTokensMeet(_operator.tokType,parentTok)==whatToDo.no_brackets)
				return this.GetExpression().Trim();

			return "("+GetBinaryExpression().Trim()+") ";
		}

		/// <summary>
		/// The first pop is the left operand and the second is the right. Any remaining parameters
		/// follow the right operand inside parentheses, as in "a Name (b,c) ".
		/// </summary>
		private string GetBinaryExpression()
		{
			string firstParam=GetExpressionForBinartValue(_params.PopValueObject(),false);
			string secondParam=GetExpressionForBinartValue(_params.PopValueObject(),true);

			string ret=firstParam+" "+this._operator.Name+" ";
			if (_params.Count==0)
			{
				return ret+secondParam+" ";
			}
			else
			{
				ret+= "("+secondParam;
				while (_params.Count>0)
				{
					ret+=","+_params.PopValueObject().GetExpression();
				}
				ret+=") ";
				return ret;
			}
		}

		private string GetExpressionForBinartValue(Value v,bool rightOperand)
		{
			OperatorValueClass opVal=v as OperatorValueClass;
			if (opVal==null)
				return v.GetExpression();
			return opVal.GetExpressionForABinaryParent(_operator.tokType,rightOperand);
		}

		/// <summary>
		/// The prefix form is "Name (p1,p2) ". The trailing space is removed by Trim in
		/// GetExpression.
		/// </summary>
		private string GetNormalExpression()
		{
			string ret=this._operator.Name+" ";
			if (_params.Count==0 && !_allwayShowSograim)
				return ret;

			ret+="(";
			if (_params.Count >0)
			{
				ret+=_params.PopValueObject().GetExpression();
				while (_params.Count >0)
					ret+=","+_params.PopValueObject().GetExpression();
			}
			ret+= ") ";
			return ret;
		}
		#endregion
	}
}
