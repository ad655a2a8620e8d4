using System;

namespace DALDELIO.Tools.ResBrowsing
{
	/// <summary>
	/// A resource met by a <see cref="ResourceBrowser"/>: its value and the type of the value
	/// (null for a null value).
	/// </summary>
	public class ResourceBrowserEntry
	{
		private Type m_type;
		private object m_value;

		public ResourceBrowserEntry(object value)
		{
			m_value = value;
			m_type = value == null ? null : value.GetType();
		}

		public Type Type
		{
			get { return m_type; }
		}

		public object Value
		{
			get { return m_value; }
		}
	}
}
