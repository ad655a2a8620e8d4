/*
 * Compares any two objects through one static Comparer fixed to the invariant culture, so string
 * ordering does not follow the current thread's culture.
 */
using System.Collections;
using System.Globalization;

namespace DALDELIO.Collections
{
	/// <summary>
	/// Summary description for DefaultComparer.
	/// </summary>
	public class DefaultComparer: IComparer
	{
		private static Comparer m_comparer = new Comparer(CultureInfo.InvariantCulture);
		public DefaultComparer()
		{
		}
		public int Compare( object a, object b )
		{
			return m_comparer.Compare( a, b );
		}	
	}
}
