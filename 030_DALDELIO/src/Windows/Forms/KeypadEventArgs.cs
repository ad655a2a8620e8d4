using System;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	#region class KeypadEventArgs
	/// <summary>
	/// The class used for passing the Keypad button's data to Control.OnClick
	/// </summary>
	public class KeypadEventArgs : EventArgs
	{
		private Keys[] m_data;
		/// <summary>
		/// Holds one or more keys for a single press, in the order they should be applied.
		/// </summary>
		public KeypadEventArgs(params Keys[] data)
		{
			m_data=data;
		}
		public Keys[] Data{get{return m_data;}}
	}
	#endregion
}
