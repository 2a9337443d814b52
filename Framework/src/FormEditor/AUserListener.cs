/*
 * Gives every UserListener callback an empty virtual body, so subclasses override only the events
 * they need.
 */
using System;

namespace Framework.FormEditor
{
	[Serializable]
	public abstract class AUserListener:UserListener
	{


		#region UserListener Members

		public virtual void MouseMoved(User user)
		{

		}

		public virtual void MouseDown(User user)
		{
		}

		public virtual void MouseUp(User user)
		{
		}

		public virtual void UserCanceled(User user)
		{

		}

		#endregion

	}
}
