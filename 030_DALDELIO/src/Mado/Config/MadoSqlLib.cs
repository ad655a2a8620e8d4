using System;

namespace DALDELIO.Mado.Config
{
	public enum SqlTypes
	{ 
		Unknown, 
		Execute, 
		Select 
	}

	public sealed class SqlLib
	{
		public static SqlTypes FromName(string name)
		{
			// Name must not be null. Any unrecognised name, including an empty one, is logged and
			// treated as Select, never as Unknown.
			name = name.ToLower();
			if( name.Equals("select") )
			{ 
				return SqlTypes.Select;
			}
			else if( name.Equals("execute") )
			{
				return SqlTypes.Execute;
			}
			Shared.Tracer.Debug("Mado.SqlLib:Invalid query type name '{0}'. Default 'select' assumed."
				,name);
			return SqlTypes.Select;
		}

		/// <summary>
		/// Prevents a default instance of the SqlLib class from being created.
		/// </summary>
		private SqlLib()
		{
		}
	}
}
