/*
 * Reads or writes one key in one section of a configuration file from the command line. The
 * constructor registers the -f, -s and -k options. AdjustCmdLineOptions copies them into fields,
 * rejects any that is empty and makes the file name absolute. Main then prints the stored value,
 * or stores a new one.
 */
using System;
using System.IO ;

using DALDELIO.App ;
using DALDELIO.IO ;

namespace Shell.NET.Iniset 
{
	/**
	 * Main App class.
	 */
	public class App : CmdLineApp
	{
		private string	m_fname; 
		private string  m_section; 
		private string	m_key; 

		/***********************************************************************
		 * Application entry point.
		 */
        [STAThread]
		static void Main(string[] args) 
		{	
			DALDELIO.App.CmdLineApp app = new App();

			// The value returned by Enter becomes the process exit code.
			Environment.Exit(app.Enter(args));
		}


		protected App() 
		{
			AddCmdLineOption("fname", 'f', true , true, "", 
				"-f fname", "name of the configuration file."); 
			AddCmdLineOption("key", 'k', true , true, "", 
				"-k key", "key of the configuration file to lookup."); 
			AddCmdLineOption("section", 's', true , true, "", 
				"-s section", "section of the configuration file to lookup."); 
		}
		
		protected override string[]	UsageLines
		{
			get 
			{
				string[] lines = {"usage: Iniset [options] -f filename -s section -k name value*"}; 
				return lines; 
			}
		}


		protected override bool		AdjustCmdLineOptions() 
		{
			if(!base.AdjustCmdLineOptions()) 
				return false; 
			
			// get our options that are not provided by the base class: 
			m_fname 	= GetOption('f'); 
			m_section	= GetOption('s'); 
			m_key		= GetOption('k') ; 
	
			if(m_fname.Equals("")) 
				return false; 
			if(m_section.Equals("")) 
				return false; 
			if(m_key.Equals("")) 
				return false; 
			 	
			// make fully qualified: 
			m_fname = Path.Combine(Environment.CurrentDirectory, m_fname); 
			return true; 
		}			 

		
		/**
		 * Main(-or Run-) of the application.
		 */
		protected override int Main()
		{
			// With no trailing arguments the key is looked up; otherwise they become its new
			// value.
			if(m_opttail.Length < 1)
			{
				Read(); 
			}
			else 
			{
				Write(m_opttail); 
			}
			return 0; 				
		}

		private void Read()
		{
			StdOut.WriteLine("{0}",
				IniFile.Read( 		
					m_fname, 
					m_section, 
					m_key, ""));		
		}



		private void	Write(string[] args)
		{
			string s = ""; 
			// Arguments are joined with single spaces, so {"a", "b c"} is stored as "a b c".
			for (int i=0; i<args.Length; i++)
			{
				if(i > 0)
					s += " "; 
				s += args[i] ; 
			}
		
			IniFile.Write(
					m_fname, 
					m_section, 
					m_key, 
					s); 			
		}
	}
}
