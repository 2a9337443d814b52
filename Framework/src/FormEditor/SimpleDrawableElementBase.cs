/*
 * Gives drawable elements a shared listener list and property list. Each property added through
 * AddProperty reports to one adapter, _varChange, which calls the overridable VarChanged; by
 * default that passes the notice to every registered listener. The same adapter can be attached to
 * nested sources, and their deletions reach the listeners through IDeleted.
 */
using System.Collections;
using System.Drawing;
using Framework.Variables;

namespace Framework.FormEditor
{
	public abstract class SimpleDrawableElementBase : SimpleDrawableElement
	{
		private ArrayList _changeListeners = new ArrayList();
		private ArrayList _properties = new ArrayList();
		/// <summary>
		/// Also available to subclasses, so they can subscribe it to other change sources.
		/// </summary>
		protected varChange _varChange;

		public SimpleDrawableElementBase()
		{
			_varChange = new varChange(this);
		}


		protected void IChanged()
		{
			foreach(DrawableElementChangeListener listener in _changeListeners)
				listener.ElementChanged();
		}

		private void IDeleted()
		{
			foreach(DrawableElementChangeListener listener in _changeListeners)
				listener.ElementDeleted();
		}


		public virtual void AddChangeListener(DrawableElementChangeListener listener)
		{
			// Duplicates are kept, so a listener added twice is notified twice; Remove drops only
			// one occurrence.
			_changeListeners.Add(listener);
		}

		public virtual void RemoveChangeListener(DrawableElementChangeListener listener)
		{
			_changeListeners.Remove(listener);
		}

		protected void AddProperty(Variable var)
		{
			_properties.Add(var);
			var.AddChangeListener(_varChange);
		}

		public virtual void ShowProperties(Framework.UI.Area area)
		{
			// Properties appear in the order they were added.
			foreach(Variable var in _properties)
				area.Add(var);
		}

		protected virtual void VarChanged()
		{
			IChanged();
		}

		public abstract void Paint(DrawingBoard g, RectangleF rect);

		public abstract SizeF GetPreferredSize(SizeCalcualtorHelper helper);
		

		public virtual bool CanResize{get{return true;}}


		protected class varChange : DrawableElementChangeListener , VariableChangeListener
		{
			private SimpleDrawableElementBase _parent;

			public varChange(SimpleDrawableElementBase parent)
			{
				_parent = parent;
			}

			#region VariableChangeListener Members

			public void ValueChanged()
			{
				_parent.VarChanged();
			}

			#endregion

			#region DrawableElementChangeListener Members

			public void ElementChanged()
			{
				_parent.VarChanged();
			}

			public void ElementDeleted()
			{
				_parent.IDeleted();
			}

			#endregion
		}
	}
}
