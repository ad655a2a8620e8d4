/*
 * Classifies a kind of SQL statement; Unknown is 0, the default value.
 */
namespace DALDELIO.Mado.Config {
	public enum MadoSqlTypes {
		Unknown,
		Execute,
		Select,
	}
}
