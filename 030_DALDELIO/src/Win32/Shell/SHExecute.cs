/*
 * Runs a file through the Windows shell: the public fields hold the verb, target, parameters,
 * working folder and window mode, and Execute passes them to ShellExecute, turning an exception or
 * a low result into -1. The static helpers create a new instance for each call, so they never
 * share settings.
 */
using System;


namespace DALDELIO.Win32.Shell {
	public class SHExecute 
	{
		public IntPtr OwnerHandle	= IntPtr.Zero;

		public string Verb			= VerbOpenFile;
		public string File			= "";
		public string Parameters	= "";
		public string WorkingFolder	= "";
		public Win32ShowWindowMode ShowMode		= Win32ShowWindowMode.SW_SHOWNORMAL;

		public const string VerbOpenFile	= "open";
		public const string VerbExecFile	= "open";
		public const string VerbEditFile	= "edit";
		public const string VerbPrintFile	= "print";
		public const string VerbExploreFolder = "explore";
		public const string VerbFindInFolder = "find";

		public SHExecute() {}

		public int OpenFile( string file ) {
			return this.Execute( VerbOpenFile, file );
		}

		public int EditFile( string file ) {
			return this.Execute( VerbEditFile, file );
		}

		/// <summary>
		/// Overwrites Verb and File on this instance, so a later parameterless Execute call reuses
		/// them.
		/// </summary>
		public int Execute( string verb, string file ) 
		{
			this.Verb = verb;
			this.File = file;
			return this.Execute();
		}

		public int Execute() 
		{
			int ret;

			try {								
				ret = ShellAPI.ShellExecute( OwnerHandle, this.Verb, this.File, this.Parameters, this.WorkingFolder, (int)ShowMode );	
			}catch( Exception ){
				return -1;
			}

			// ShellExecute reports failure with values of 32 or less, so 2 becomes -1 while 42 is
			// returned unchanged.
			if( ret <= 32 ) return -1;

			try {
				return ret;
			}catch( Exception ) 
			{
				return -1;
			}
		}

		static public int SHOpenFile( string file ){
			SHExecute sex = new SHExecute();
			return sex.OpenFile( file );		
		}

		static public int SHExecFile( string file ) {
			return SHExecute.SHOpenFile( file );
		}

		static public int SHEditFile( string file ) {
			SHExecute sex = new SHExecute();
			return sex.EditFile( file );
		}
	}
}
