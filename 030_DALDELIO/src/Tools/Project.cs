/*
 * Loads a project by file name. A file ending in .config, in any letter case, is read as a list of
 * project/files/file elements whose name attributes are resolved against the config file's
 * directory and loaded in turn, so configs can nest; any other file is handed to the loader
 * callback. A config that cannot be loaded is traced and skipped, and with a null loader,
 * non-config files are ignored.
 */
using System;
using System.IO;
using System.Xml;


namespace DALDELIO.Tools {
	public class Project {
		public delegate void FileLoaderEventHandler(Project project, string fname);

		public Project() {
		}

		public Project(string fname, FileLoaderEventHandler loader) : this() {
			Load(fname, loader);
		}

		public void Load(string fname, FileLoaderEventHandler loader) {
			Shared.Tracer.Write("Loading project {0}", fname);
			FileInfo info = new FileInfo(fname);
			string ext = info.Extension.ToLowerInvariant();
			if(ext.Equals(".config")) {
				LoadFiles(fname, loader);
			} else {
				if(loader != null) {
					loader(this, fname);
				}
			}
		}

		private void LoadFiles(string fname, FileLoaderEventHandler loader) {
			FileInfo info = new FileInfo(fname);
			string dir = info.DirectoryName;
			
			XmlDocument doc;

			try {
				doc = Xml.XmlLib.LoadFile(fname);
			} catch(Exception e) {
				Shared.Tracer.Error(e, "Exception in DALDELIO.Tools.Project.LoadFiles('{0}')", fname);
				return;
			}

            XmlNodeList nodes = doc.SelectNodes("project/files/file");
			if (nodes == null) {
				Shared.Tracer.Write("DALDELIO.Tools.Project.LoadFiles: no project file found in {0}.", fname);
				return;
			}

			foreach (XmlNode node in nodes) {
				string name = Xml.XmlLib.GetAttr(node, "name", "");
				if (StdLib.IsNullOrEmpty(name)) continue;

				string path = Path.Combine(dir, name);
                Load(path, loader);
            }
		}
	}
}
