using System.Data;

namespace DALDELIO.Mado.Factory
{
	/// <summary>
	/// Summary description for MadoFactory.
	/// </summary>
	public interface MadoFactory
	{
		/// <summary>
		/// Implementations pick the provider, and callers rely only on the IDbConnection contract.
		/// </summary>
		IDbConnection CreateConnection(string conn);
	}
}
