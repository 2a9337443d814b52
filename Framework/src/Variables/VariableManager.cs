/*
 * Keeps an ordered list of variables, each paired with a serialization name. Display,
 * serialization and storage calls are forwarded to every entry in insertion order, using that
 * entry's name.
 */
namespace Framework.Variables {
	using System;
	using System.Collections;
	using Framework.Storage;
	using System.Runtime.Serialization;
	using Framework.UI;

	/// <summary>
	/// Summary description for VariableManager.
	/// </summary>
	public class VariableManager {

		private ArrayList _vars = new ArrayList();

		public VariableManager(params object[] variables) {
			AddRange(variables);
		}

		/// <summary>
		/// Names are not checked for duplicates; SerializationInfo.AddValue throws when the same
		/// name is added twice.
		/// </summary>
		public void Add(Variable var, string serializationName) {
			_vars.Add(new ItemInVarManager(this,var,serializationName));
		}
		/// <summary>
		/// Takes alternating variable and name pairs, and an odd count throws before anything is
		/// added. Example: (width, "w", height, "h") adds two entries. A non-Variable in a variable
		/// slot becomes null through as. A non-string in a name slot throws at the cast, after the
		/// earlier pairs were added.
		/// </summary>
		public void AddRange(params object[] variablesAndSerializationNames) {
			if (variablesAndSerializationNames.Length%2 != 0) {
				throw new Framework.Exception("Not Enough Parameters");
			}
			for (int i = 0; i < variablesAndSerializationNames.Length; i+=2) {
				Add(variablesAndSerializationNames[i] as Variable, (string)variablesAndSerializationNames[i+1]);
			}
		}
	
		public void DeSerialize(SerializationInfo info) {
			foreach (ItemInVarManager i in _vars) {
				i.DeSerialize(info);
			}
		}
		public void Serialize(SerializationInfo info) {
			foreach (ItemInVarManager i in _vars) {
				i.Serialize(info);
			}
		}
		public void Display(Area area) {
			foreach (ItemInVarManager i in _vars) {
				i.Display(area);
			}
		}
		public void SaveTo(Saver saver) {
			foreach (ItemInVarManager i in _vars) {
				i.SaveTo(saver);
			}
		}
		public void LoadFrom(Loader loader) {
			foreach (ItemInVarManager i in _vars) {
				i.LoadFrom(loader);
			}
		}

		private class ItemInVarManager {
			private VariableManager _parent;
			private Variable _var;
			private string _serializationName;
			
			public ItemInVarManager(VariableManager parent, Variable var,string serializationName) {
				_parent = parent;
				_var = var;
				_serializationName = serializationName;
			}

			public void Display(Area area) {
				area.Add(_var);
			}

			public void DeSerialize(SerializationInfo info) {
				_var.DeSerialize(info, _serializationName);
			}

			public void Serialize(SerializationInfo info) {
				_var.Serialize(info, _serializationName);
			}

			internal void SaveTo(Saver saver) {
				_var.SaveTo(saver, _serializationName);
			}

			internal void LoadFrom(Loader loader) {
				_var.LoadFrom(loader, _serializationName);
			}
		}

	}
}
