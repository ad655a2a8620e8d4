using System;
using Microsoft.Win32;
using System.Collections;


namespace DALDELIO.Win32
{
	/// <summary>
	/// FileAssoc holds arguments for the file association
	/// </summary>
	public class FileAssoc
	{
		/// <summary>
		/// The file extension for this file type, e.g. ".txt"
		/// </summary>
		public string Extension
		{
			get { return m_ext; }
			set 
			{
				// A leading dot is added so "txt" and ".txt" register the same key; a null value
				// throws.
				if (!value.StartsWith("."))
					value = "." + value;

				m_ext = value; 
			}
		}

		/// <summary>
		/// The file extension for this file type, e.g. ".txt"
		/// </summary>
		public string Suffix
		{
			get { return Extension; }
			set { Extension = value; }
		}

		/// <summary>
		/// The description of this file type, e.g. "A text file"
		/// </summary>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// The description of this file type, e.g. "A text file"
		/// </summary>
		public string FullName
		{
			// Falls back to Name when no separate description was set.
			get
			{
				if (StdLib.IsNullOrEmpty(m_fname))
					return Name;
				
				return m_fname;
			}
			set 
			{
				m_fname = value;
			}
		}

		/// <summary>
		/// The Content Type of this extension, e.g. "text/plain"
		/// </summary>
		public string ContentType
		{
		    get { return m_content; }
		    set { m_content = value; }
		}

		/// <summary>
		/// The full path of the DLL that contains icons for this extension, e.g. 
		/// "c:\myapp\DocIcons.dll"
		/// </summary>
		public string IconPath
		{
		    get { return m_iconPath; }
		    set { m_iconPath = value; }
		}

		/// <summary>
		/// The index of the icon in the Dll, 0 for default icon.
		/// </summary>
		public int IconIndex
		{
		    get { return m_iconIndex; }
		    set { m_iconIndex = value; }
		}

		/// <summary>
		/// Actions supported in menu.
		/// </summary>
		public FileAssocAction[] Actions
		{
		    // Returns a copy; changing the array does not change the registered actions.
		    get { return (FileAssocAction[])m_actions.ToArray(typeof(FileAssocAction)); }
		}
		

		/// <summary>
		/// Creates a new FileAssoc object
		/// </summary>
		public FileAssoc()
		{			
		}

		/// <summary>
		/// Adds an action to the actions.
		/// </summary>
		/// <param name="name">The displayed name.</param>
		/// <param name="cmd">The command to execute.</param>
		public void AddAction(string name, string cmd)
		{
			m_actions.Add(new FileAssocAction(name, cmd));
		}


		/// <summary>
		/// Associates a file type with an application.
		/// </summary>
		public void Register()
		{
			// Existing keys are removed first so actions dropped from this object do not linger.
			Unregister();

			// Writing under HKEY_CLASSES_ROOT usually needs administrator rights; otherwise this
			// throws.
			RegistryKey ext = Registry.ClassesRoot.CreateSubKey(Extension);
			ext.SetValue("", Name);

			if (!StdLib.IsNullOrEmpty(ContentType))
				ext.SetValue("Content Type", ContentType);
	
			ext.Close();
	
			// The extension key's default value points at this key, which holds the description
			// and commands.
			RegistryKey name = Registry.ClassesRoot.CreateSubKey(Name);
			name.SetValue("", FullName);			
			name.Close();

			if (!StdLib.IsNullOrEmpty(IconPath))
			{
				name = Registry.ClassesRoot.CreateSubKey(Name + @"\DefaultIcon");
				// The "path,index" form is the icon reference the shell reads.
				name.SetValue("", IconPath + "," + IconIndex);			
				name.Close();
			}

			foreach (FileAssocAction act in m_actions)
			{
				RegistryKey shell = Registry.ClassesRoot.CreateSubKey(Name + @"\Shell\" + act.Name);
				RegistryKey cmd = shell.CreateSubKey("Command");
				cmd.SetValue("", act.Command);
				cmd.Close();
				shell.Close();
			}
		}


		/// <summary>
		/// Unregisters this file type.
		/// </summary>
		public void Unregister()
		{
			try
			{
				Registry.ClassesRoot.DeleteSubKeyTree(Extension);
				Registry.ClassesRoot.DeleteSubKeyTree(Name);
			}
			catch (ArgumentException)
			{
				// we're expecting it, no matter
			}
		}
		

		#region private fields
		private string m_ext = "";
		private string m_name = "";
		private string m_fname = "";
		/// <summary>
		/// Used when the caller sets no content type.
		/// </summary>
		private string m_content = "application/x-sampledoc";
		private string m_iconPath = "";
		private int m_iconIndex = 0;
		private ArrayList m_actions = new ArrayList();
		#endregion
	}


	/// <summary>
	/// FileAssocAction holds arguments for a file association action.
	/// </summary>	
	public class FileAssocAction
	{
		/// <summary>
		/// The displayed name of the action.
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// The assiciated command of the action.
		/// </summary>
		public readonly string Command;


		/// <summary>
		/// Initializes a new instance of the FileAssocAction class.
		/// </summary>
		/// <param name="name">The displayed name of the action.</param>
		/// <param name="cmd">The assiciated command of the action.</param>
		public FileAssocAction(string name, string cmd)
		{
			this.Name = name;
			this.Command = cmd;
		}
	}

}
