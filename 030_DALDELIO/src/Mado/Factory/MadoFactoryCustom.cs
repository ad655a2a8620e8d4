/*
 * Builds a database connection by loading a named assembly file from the current directory and
 * instantiating a named class from it, so connection types unknown at compile time can be used.
 * Failures are logged and reported by returning null.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;

using static DALDELIO.Shared;

namespace DALDELIO.Mado.Factory
{
	//
	//	Create connections and commands based upon supplied assembly and class
	//	Usefull for using connection types not directly known by our library
	//
	public class MadoFactoryCustom : IMadoFactory
	{
		public string AssemblyName { get; set; }
		public string ClassName { get; set; }

		public MadoFactoryCustom() {
			AssemblyName = "";
			ClassName = "";
		}

		public virtual IDbConnection CreateConnection(string conn)
		{
			Tracer.Debug("MadoFactoryCustom:CreateConnection:: Assembly  = {0}", AssemblyName);
			Tracer.Debug("MadoFactoryCustom:CreateConnection:: ClassName = {0}", ClassName);
			string fname = Path.Combine(Environment.CurrentDirectory, AssemblyName);
			object obj = null;
			try {
				Assembly assy = Assembly.LoadFile(fname);
				// The class name is matched ignoring case; if no such type exists, the result is
				// null and the method returns null.
				obj = assy.CreateInstance(ClassName, true);
			} catch (Exception e) {
				Tracer.Write(e, "Error creating connection instance for class {1} of assembly {0}", fname, ClassName);
				return null;
			}
			try {
				// A loaded object that does not implement IDbConnection makes this cast throw,
				// which is logged and turned into a null result.
				return    (IDbConnection)obj;
			} catch (Exception e) {
				Tracer.Write(e, "Error creating IDbConnection instance for class {1} of assembly {0}", AssemblyName, ClassName);
				return null;
			}
		}

		private void AddAssembly(string name)
		{
			Tracer.Debug("MadoFactoryCustom:AddAssembly:: Assembly  = {0}", name);
			string fname = Path.Combine(Environment.CurrentDirectory, name);
			try {
				Assembly.LoadFile(fname);
			} catch (Exception e) {
				Tracer.Write(e, "Error loading assembly {0}", fname);
			}
		}
	}
}
