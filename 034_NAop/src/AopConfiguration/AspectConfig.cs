/*
 * Reads XML aspect configuration to decide which aspect types wrap a method, keyed as
 * "Type.Method", and builds new aspect instances on each lookup. GetAspects derives the key and
 * the file path. ProcessAspect parses the file the first time it is used, and again after a
 * FileSystemWatcher marks it modified. The static tables are shared by all instances:
 * targetclassHT maps keys to lists of aspect types, and filesHT maps uppercased file paths to
 * their watch state. Parsing is a flat scan in which AspectAssembly, AspectClass and CrosscutClass
 * set the current values, and each enabled PointMethod files the current aspect type under
 * "class.method".
 */
using System;
using System.Xml;
using System.Collections;
using NAop;
using System.Reflection;
using System.IO;
using System.Configuration;

namespace NAop.AopConfiguration
{
    public class AspectConfig
    {
        //存放类名、方法名与Aspect列表的映射
        static Hashtable targetclassHT= new Hashtable();
        static Hashtable aspectHT= new Hashtable();
        //存放配置文件名称与是否改变的映射
        static Hashtable filesHT = new Hashtable();

        /// <summary>
        /// Parse state carried from one element to the next. Each PointMethod uses whatever
        /// assembly, aspect class and target class appeared before it in the file.
        /// </summary>
        string aspectclass;
        string classname;
        Assembly assembly;
        bool crosscuted;
        //keys ("Class.Method") whose list this read has already started anew
        Hashtable readkeys = new Hashtable();
        public AspectConfig()
        {

        }

        private void ProcessXml ( XmlTextReader reader )
        {
            if ( reader.LocalName == "AspectAssembly" )
            {
                // The Name attribute is a path that Assembly.LoadFrom loads. Aspect types named
                // afterwards are resolved in that assembly.
                assembly = Assembly.LoadFrom ( reader.GetAttribute ( "Name" ) );
            }

            if ( reader.LocalName == "AspectClass" )
            {
                aspectclass = reader.GetAttribute ( "Name" );
                // Only the exact string "true" turns crosscut on. A missing attribute or "True"
                // both leave it false.
                if ( reader.GetAttribute ( "Crosscuted" )!=null&&reader.GetAttribute ( "Crosscuted" )=="true" )
                    crosscuted = true;
                else
                    crosscuted=false;
            }

            if ( reader.LocalName == "CrosscutClass" )
            {
                // A missing Enable attribute counts as enabled. When it is disabled, classname
                // is cleared, so the PointMethods that follow are skipped.
                if ( reader.GetAttribute ( "Enable" ) == null || reader.GetAttribute ( "Enable" ) == "true" )
                {
                    classname = reader.GetAttribute ( "Name" );
                }
                else
                {
                    classname = null;
                }
            }

            if ( reader.LocalName == "PointMethod" )
            {
                if ( classname != null && ( reader.GetAttribute ( "Enable" ) == null || reader.GetAttribute ( "Enable" ) == "true" ) )
                {
                    AddPointer ( reader.GetAttribute ( "Name" ) );
                }
            }

        }

        private void AddPointer(string pointname)
        {
            ArrayList types;
            // For example, CrosscutClass "Shop.Order" with PointMethod "Save" gives
            // "Shop.Order.Save", which matches the key GetAspects builds for Save declared on
            // Shop.Order.
            string pname = classname+"."+pointname;
            Type type;
            lock ( targetclassHT.SyncRoot )
            {
                // The first time a read reaches a key its list starts anew, so a reread of the
                // file does not add the aspect types again to what the last read left.
                if ( !readkeys.ContainsKey ( pname ) )
                {
                    targetclassHT[pname] = new ArrayList ( );
                    readkeys.Add ( pname , null );
                }
                types=(ArrayList)targetclassHT[pname];
            }
            
            // The aspect type is registered in the pool with its flag, where the first
            // registration wins. Repeating a PointMethod lists the type twice, which yields two
            // aspect instances.
            type=assembly.GetType(aspectclass);
            AspectTypePool.AddAspectType(type,crosscuted);
            types.Add(type);
        }

        public void ProcessAspect ( string filepath , string classname )
        {
            // Uppercasing matches filemodify, which uppercases the watcher's full path. Both sides
            // are full paths because GetConfigFilePath returns one.
            string key = filepath.ToUpper ( );
            if ( !( filesHT.ContainsKey ( key ) ) || ( (XmlFileInfo)filesHT[key] ).Modified )
            {
                //如果相应classname有aspect的配置信息则他应该会被重新载入
                //如果原来没有则说明加入后没有修改需要重新载入
                if ( filesHT.ContainsKey ( key ) )
                    ( (XmlFileInfo)filesHT[key] ).Modified = false;
                lock ( targetclassHT.SyncRoot )
                {
                    // This key is cleared in case the file no longer names it; the keys the file
                    // names start anew as AddPointer reaches them.
                    targetclassHT.Remove ( classname );
                }
				
                // With XmlResolver set to null, external DTDs and entities are not fetched while
                // reading.
                XmlTextReader reader = new XmlTextReader ( filepath );
                reader.XmlResolver = null;
                try
                {
                    while ( reader.Read ( ) )
                    {
                        // Only start elements without a namespace prefix are handled, and nesting
                        // is not checked, so element order alone links a PointMethod to its
                        // settings.
                        if ( reader.IsStartElement ( ) && reader.Prefix == String.Empty )
                        {
                            ProcessXml ( reader );
                        }
                    }

                }
                finally
                {
                    reader.Close ( );
                }
            }

            // The watcher is set up once per file, after the first read. LastWrite changes to that
            // one file mark it for rereading.
            if ( !filesHT.ContainsKey ( key ) )
            {
                XmlFileInfo fileInfo = new XmlFileInfo ( );
                fileInfo.Modified = false;
                //监视文件状态
                fileInfo.Watcher = new FileSystemWatcher ( );
                fileInfo.Watcher.Path = Path.GetDirectoryName ( filepath );
                fileInfo.Watcher.NotifyFilter = NotifyFilters.LastWrite;
                fileInfo.Watcher.Filter = Path.GetFileName ( filepath );
                fileInfo.Watcher.Changed += new FileSystemEventHandler ( filemodify );
                fileInfo.Watcher.EnableRaisingEvents = true;


                // A second check under the lock keeps the first entry if two threads get here for
                // the same file.
                lock ( filesHT.SyncRoot )
                {
                    if ( !filesHT.ContainsKey ( key ) )
                        filesHT.Add ( key , fileInfo );
                }
            }
        }

        /// <summary>
        /// A key with no configured aspects gets an empty collection, so the call runs unwrapped.
        /// </summary>
        private static AopAspectCollection GetRealAspects(string fullname)
        {
            if(targetclassHT.ContainsKey(fullname))
            {
                ArrayList types = (ArrayList)targetclassHT[fullname];
                return AspectTypePool.GetAspects(types);
            }

            return new AopAspectCollection();

        }

        //配置文件路径取自应用程序配置中以程序集文件名为键的设置，没有时使用程序集旁的同名xml文件
        private static string GetConfigFilePath(System.Reflection.MethodBase method)
        {
            string configfile = null ;
            // The appSettings key is the assembly's file name, for example "Shop.dll". If there is
            // no such setting, the path is the CodeBase with ".xml" appended, for example
            // C:\app\Shop.dll.xml.
            if ( ( configfile = ConfigurationManager.AppSettings[Path.GetFileName ( new Uri ( method.DeclaringType.Assembly.CodeBase ).LocalPath )]) == null )
            {
                configfile = new Uri ( method.DeclaringType.Assembly.CodeBase + ".xml" ).LocalPath;

            }

            // A relative path from the application settings is resolved against the current
            // directory.
            return Path.GetFullPath ( configfile );
        }

        public static AopAspectCollection GetAspects(System.Reflection.MethodBase method)
        {
            String classname;
            if(method.IsConstructor)
            {
                // A constructor is keyed by the class name used as a method name. Order's
                // constructor in Shop becomes "Shop.Order.Order".
                classname=method.DeclaringType+"."+method.DeclaringType.Name;
            }
            else
            {
                classname=method.DeclaringType+"."+method.Name;
            }
            // A new instance per lookup gives each read fresh parse state and an empty readkeys
            // table, so every reread starts its lists anew.
            AspectConfig  config = new AspectConfig();
            // One lock over the read and the lookup, so two threads don't both read the file,
            // and no thread enumerates a list that a read is still filling.
            lock ( targetclassHT.SyncRoot )
            {
                config.ProcessAspect(GetConfigFilePath(method),classname);
                return GetRealAspects(classname);
            }
        }

        static void filemodify(object sender,FileSystemEventArgs e)
        {
            // This runs on the watcher's thread and only sets the flag. The reparse happens on the
            // next lookup.
            string fullname = e.FullPath.ToUpper();

            lock(filesHT.SyncRoot)
            {
                ((XmlFileInfo)filesHT[fullname]).Modified=true;
            }
        }

    }
}
