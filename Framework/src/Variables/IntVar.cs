using System;
namespace Framework.Variables{
/// <summary>
/// Integer exposed through a FloatVar of precision 0, so it is edited and stored as a float.
/// </summary>
public class IntVar : VariableContainerBase{
	FloatVar _baseVar;
	public IntVar(String label, int val):base(label){
		_baseVar = new FloatVar(label, val, 0);
		AddContainedVariable(_baseVar);
	}
	public int Val{
		get{
			// The cast loses nothing, because precision 0 keeps the stored value whole.
			return (int)_baseVar.Val;
		}
		set{
			_baseVar.Val = value;
		}
	}
}
}
