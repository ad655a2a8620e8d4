/*
 * Abstracts creating an IDbConnection from a connection string.
 */
using System.Data;

namespace DALDELIO.Mado.Factory {
	public interface IMadoFactory {
		IDbConnection CreateConnection(string conn);
	}
}
