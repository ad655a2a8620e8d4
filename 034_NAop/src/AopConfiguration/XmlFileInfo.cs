/*
 * Watch state for one configuration file: a flag the watcher's event sets, and a reference that
 * keeps the watcher alive.
 */
using System.IO;
namespace NAop.AopConfiguration
{
	public class XmlFileInfo
	{
		public bool Modified;
		public FileSystemWatcher Watcher;
	}
}
