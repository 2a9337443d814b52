/*
 * Holds display state (label, visibility, enabled, read-only and image) for a set of UI controls
 * and keeps each registered control in step with it. AddControl applies the whole current state to
 * a control before recording it. Each setter stores the new value and reapplies it to every
 * recorded control through a small per-property helper. Enumerating the container yields the
 * recorded controls.
 */
using System;
using System.Collections;
using System.Drawing;

using Framework.UI;

namespace Framework.Variables
{
	public class ControlsContainer:Variable,DisplayableVariable,Framework.Serialization.Serializable,VariableChangeNotifyer,Framework.Storage.Storable,IEnumerable
	{
		string _label;
		private bool _readOnly;
		private Image _image;

		private ArrayList _controls = new ArrayList();
		private bool _visible = true;
		private bool _enabled = true;
	
		public ControlsContainer()
		{
		}

		#region Variable Members

		public string Label
		{
			get
			{
				return _label;
			}
		}

		/// <summary>
		/// The label is translated and formatted by MultiLengualSupport before it is stored and
		/// pushed to the controls.
		/// </summary>
		public void SetLabel(string label, params object[] formatParams)
		{
			_label = MultiLengualSupport.TranslateFormat(label,formatParams);	
			foreach (Control c in _controls){
				SetControlLabel(c);
			}
		}

		#endregion

		/// <summary>
		/// State is reapplied even to a control that is already recorded, but the list only ever
		/// holds each control once.
		/// </summary>
		public void AddControl(Control c) {
			c.SetLabel(Label);
			c.SetEnabled(_enabled);
			c.SetVisible(_visible);
			c.SetReadOnly(_readOnly);
			SetControlImage(c);
			if (! _controls.Contains(c)){
				_controls.Add(c);
			}

		}

		
		private void SetControlLabel(Control c) {
			c.SetLabel(_label);
		}
		
		private void SetControlEnabled(Control c) {
			c.SetEnabled(_enabled);
		}

		private void SetControlVisible(Control c) {
			c.SetVisible(_visible);
		}

		private void SetControlReadOnly(Control c) {
			c.SetReadOnly(_readOnly);
		}

		public bool Visible {

			get {
				return _visible;
			}
			
			set {
				// Visible and Enabled skip the push when the value is unchanged; ReadOnly always
				// pushes.
				if (_visible == value) { return;}
				_visible = value;
				foreach (Control c in _controls) {
					SetControlVisible(c);
				}
			}
		}

		public bool Enabled {
			get {
				return _enabled;
			}
			
			set {
				if (_enabled == value) { return;}
				_enabled = value;
				foreach (Control c in _controls) {
					SetControlEnabled(c);
				}
			}
		}
		public bool ReadOnly {
			get {
				return _readOnly;
			}
			set {
				_readOnly = value;
			
				foreach (Control c in _controls) {
					SetControlReadOnly(c);
				}
			}
		}

		public void SetImage(Image image) {
			_image = image;
			foreach (Control c in _controls) {
				SetControlImage(c);
			}
		}

		/// <summary>
		/// A null image leaves controls as they are, so setting null does not clear an image
		/// already shown; only controls that are ImageableItem receive an image.
		/// </summary>
		private void SetControlImage(Control c) {
			if (_image == null){
				return;
			}
			if (c is ImageableItem) {
				((ImageableItem)c).SetImage(_image);
			}
		}

		#region VariableChangeNotifyer
		public void AddChangeListener(VariableChangeListener listener)
		{
		
		}

		public void RemoveChangeListener(VariableChangeListener listener)
		{
		
		}
		#endregion

		#region serizlizable
		public void Serialize(System.Runtime.Serialization.SerializationInfo info, string name)
		{

		}

		public void DeSerialize(System.Runtime.Serialization.SerializationInfo info, string name)
		{

		}
		#endregion
		#region DisplayableVariable Members

		public void Display(Framework.UI.ControlFactory ui)
		{
		} 
	#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
		    return _controls.GetEnumerator();
		}


		#endregion
		#region Storable
		public void SaveTo(Framework.Storage.Saver saver, string name)
		{
		}

		public void LoadFrom(Framework.Storage.Loader loader, string name)
		{
		}
		#endregion
	}
}
