using System;
using Framework.UI;
using Framework.Parse;
using System.Runtime.Serialization;

namespace Framework.Variables{

/// <summary>
/// Holds a parsed expression and evaluates it on demand through Val; the calculator is created
/// lazily from the provider.
/// </summary>
public class ExpressionVar : VariableBase, DisplayableVariable{
	Value _val;
	parse __expressionCaculator;
	private ExpressionProvider _expProvider = new DefaultExpressionProvider();

	private TestExpression _tester;
	

	public interface ExpressionProvider{
		parse ProvideExpressionCalculator();
	}
	public interface TestExpression{
		String TestExpression();
	}

	private class DefaultExpressionProvider : ExpressionProvider{
		public parse ProvideExpressionCalculator (){
			return parse.Standard();
		}
	}
	
	public ExpressionVar(String label):base(label){
		_tester = new myExressionTester(this);
	}

	void SetVal(Value newValue){
		_val = newValue ;
		MyValueChanged();
	}
	Value Value{
		get{ 
			return _val; 
		}
		set{
			RegisterValueUpdate( new myUndoCommand(this, value, Value) );
		}
	}

	/// <summary>
	/// Lazily builds the calculator once; clearing the backing field forces the provider to be
	/// asked again.
	/// </summary>
	parse _expressionCaculator{
		get{ 
			if(__expressionCaculator == null){
				__expressionCaculator = _expProvider.ProvideExpressionCalculator();
			}
			return __expressionCaculator; }
	}

	/// <summary>
	/// Clearing the cached calculator before the loop makes each control receive one freshly built
	/// by the new provider.
	/// </summary>
	public void SetExpressionProvider(ExpressionProvider ep){
		_expProvider = ep;
		__expressionCaculator = null;
		foreach(ExpressionControl c in Controls){
			c.SetExpressionCalculator(_expressionCaculator);
		}
	}
	
	
	public Object Val {
		get{
			return CalcResult();
		}
	}

	public void SetExpressionTester(TestExpression tester){
		_tester = tester;
	}
	/// <summary>
	/// Evaluates the expression, guarding against re-entry so an expression that refers back to
	/// itself fails with a clear message instead of recursing forever.
	/// </summary>
	private Object CalcResult(){
		// An unset expression evaluates to null rather than throwing.
		if(_val == null) return null;
		// Being here while already calculating means evaluation came back to this variable through
		// its own expression.
		if(_calculating){
			throw new Framework.Exception("Circular expression definition");
		}
		_calculating = true;
		try{
			try{
				return _val.GetValue();
			}catch(System.NullReferenceException){
				// A null reference during evaluation is reported as a missing element value so the
				// user knows to use IsNull.
				throw new Framework.Exception("One of the elements in the expression doesn't have a value, it could be a date element with date 0 or any other element. please use the IsNull function to deal with this problem");
			}
			
		}finally{
			// The flag is cleared even when evaluation throws, otherwise every later evaluation
			// would report a circular definition.
			_calculating = false;
		}
	}
	private bool _calculating = false;


	public override void Display(ControlFactory ui){
		ui.AddExpressionControl(new myControlListener(this));
	}
	void SetControl(ExpressionControl c){
		if(_expressionCaculator!=null){
			c.SetExpressionCalculator(_expressionCaculator);
		}
		c.SetValue(_val);
		base.SetControl(c);
	}
	protected override void RefreshValueToUI (){
		foreach(ExpressionControl c in Controls){
			c.SetValue(_val);
		}
	}

	class myUndoCommand : UndoableCommand{
		ExpressionVar _parent;
		Value _newVal, _oldVal;
		public myUndoCommand(ExpressionVar parent, Value newVal, Value oldVal){
			_parent = parent;
			_newVal = newVal;
			_oldVal = oldVal;
		}
		public void Undo (){
			_parent.SetVal(_oldVal);
		}

		public void Run (){
			_parent.SetVal(_newVal);
		}
	}
	class myExressionTester : TestExpression{
		ExpressionVar _parent;
		public myExressionTester(ExpressionVar parent){
			_parent = parent;
		}

		/// <summary>
		/// Used by controls to preview the result; null shows as an empty string. Evaluation errors
		/// are passed on to the caller.
		/// </summary>
		public String TestExpression (){
			Object val = _parent.CalcResult();
			if(val == null) return "";
			return val.ToString();
		}
	}
	class myControlListener : ExpressionControlListener{
		ExpressionVar _parent;
		public myControlListener(ExpressionVar parent){
			_parent = parent;
		}

		public void ValueChanged (Value newValue){
			_parent.Value = newValue;
		}

		public string TestExpression (){
			return _parent._tester.TestExpression();
		}

		public void AddControl (ExpressionControl c){
			_parent.SetControl(c);
		}
	}
	public override void Serialize (SerializationInfo info, String name){
		info.AddValue(name, _val);
	}

	public override void DeSerialize (SerializationInfo info, String name){
		_val = (Value)info.GetValue(name, typeof (Value) );
	}

	public override void SaveTo (Storage.Saver saver, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}

	public override void LoadFrom (Storage.Loader loader, String name){
		throw new System.Exception("The method or operation is not implemented.");
	}
}
}
