/*
 * Filters trace messages by kind and fans them out to a list of TracerListener objects, either on
 * the calling thread under m_listenersLock or, when Asynchronous is set, through a queue drained
 * by a background thread started in the constructor. Each public method checks its enable flag,
 * formats the text once, then either queues a TraceMessage or calls the matching Do method. Flags
 * and listeners can be loaded from the /configuration/lr/tracer XML node and are reloaded when the
 * shared configuration raises ConfigChanged; listeners named there are created by reflection. With
 * an empty listener list, messages go to a SystemTracesListener instead.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;


using DALDELIO.Win32;


namespace DALDELIO.Tools.Tracing
{
	public class Tracer
	{
		/// <summary>
		/// When true prints errors
		/// </summary>
		public bool ErrorEnabled {get { return m_errorEnabled;} set { m_errorEnabled = value;} }

		/// <summary>
		/// When true prints warnings
		/// </summary>
		public bool WarningEnabled {get { return m_warningEnabled;} set { m_warningEnabled = value;} }
		
		/// <summary>
		/// When true prints trace messages
		/// </summary>
		public bool TraceEnabled {get { return m_traceEnabled;} set { m_traceEnabled = value;} }

		/// <summary>
		/// When true prints debug info (applications)
		/// </summary>
		public bool DebugEnabled {get { return m_debugEnabled;} set { m_debugEnabled = value;} }

		/// <summary>
		/// When true traces occurs in different thread of calling thread
		/// </summary>
		public bool Asynchronous {get { return m_async;} set { m_async = value;} }			
					
/*--------------------------------------------------------------------*/

		public Tracer()
		{
			m_errorEnabled = true;
			// Every instance starts its own drain thread; it sleeps on TraceWaitEvent and only
			// does work once a message has been queued.
			m_tracingThread = ThreadUtil.CreateAndStartThread(new ThreadStart(TraceMessagesMainLoop));
		}
		
		public void AddListener(TracerListener listener)
		{
			// one console only
			Type listenertype = listener.GetType();
			lock (m_listenersLock)
			{
				// The type test is exact, but the loop below uses "is", so adding a plain
				// ConsoleListener returns silently when any ConsoleListener or subclass is already
				// present, while adding a subclass is never blocked.
				if (listenertype.Equals(typeof(ConsoleListener)))
				{
					foreach (TracerListener listener2 in m_listeners)
						if (listener2 is ConsoleListener)
							return;
				}

				m_listeners.Add(listener);
			}
		}

		public virtual void Write(string format, params object[] args)
		{
			if (!m_traceEnabled)
				return;

			// Formatting happens here, on the caller's thread, so queued messages carry the
			// argument values as they were at the call.
			string msg = Format(format, args);

			// The synchronous path holds the listener lock so a configuration reload cannot change
			// the list mid-iteration and listener calls from several threads do not interleave.
			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Trace, msg));
			else
				lock (m_listenersLock) DoWrite(msg);
		}

		public virtual void Write(Exception e, string format, params object[] args)
		{
			if (!m_traceEnabled)
				return;

			string msg = Format(format, args);
			
			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Trace, e, msg));
			else
				lock (m_listenersLock) DoWrite(e, msg);
		}

		public virtual void Error(string format, params object[] args)
		{
			if (!m_errorEnabled)
				return;

			string msg = Format(format, args);

			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Error, msg));
			else
				lock (m_listenersLock) DoError(msg);
		}

		public virtual void Error(Exception e, string format, params object[] args)
		{
			if (!m_errorEnabled)
				return;

			string msg = Format(format, args);
			
			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Error, e, msg));
			else
				lock (m_listenersLock) DoError(e, msg);
		}
	
		public virtual void Warning(string format, params object[] args)
		{
			if (!m_warningEnabled)
				return;

			string msg = Format(format, args);
			
			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Warning, msg));
			else
				lock (m_listenersLock) DoWarning(msg);
		}

		public virtual void Warning(Exception e, string format, params object[] args)
		{
			if (!m_warningEnabled)
				return;

			string msg = Format(format, args);

			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Warning, e, msg));
			else
				lock (m_listenersLock) DoWarning(e, msg);
		}

		public virtual void Debug(string format, params object[] args)
		{
			if (!m_debugEnabled)
				return;

			string msg = Format(format, args);

			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Debug, msg));
			else
				lock (m_listenersLock) DoDebug(msg);
		}

		public virtual void Debug(Exception e, string format, params object[] args)
		{
			if (!m_debugEnabled)
				return;

			string msg = Format(format, args);
			
			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Debug, e, msg));
			else
				lock (m_listenersLock) DoDebug(e, msg);
		}

		/// <summary>
		/// Diagnostic has no enable flag and takes no lock, because its output goes only to
		/// Debugger.Log.
		/// </summary>
		public virtual void Diagnostic(string format, params object[] args)
		{
			string msg = Format(format, args);

			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Diagnostic, msg));
			else
				DoDiagnostic(msg);
		}

		public virtual void Diagnostic(Exception e, string format, params object[] args)
		{
			string msg = Format(format, args);
		
			if (Asynchronous)
				AddTrace(new TraceMessage(TraceMessageType.Diagnostic, e, msg));
			else
				DoDiagnostic(e, msg);
		}


		/// <summary>
		/// The calls traced by the AOP filters go out as trace messages.
		/// </summary>
		public virtual void AopLog(string format, params object[] args)
		{
			// Because it goes through Write, AOP output appears only when TraceEnabled is true.
			Write(format, args);
		}

		public virtual void Assert(bool condition, string message, string messageDetail)
		{
			if (!m_errorEnabled)
				return;

			if (!condition)
				Error("Assert failed. Message:{0}\nMessageDetails:{1}", message, messageDetail);			
		}

		/// <summary>
		/// Trace routes a message that is already built; Diagnostic and any other type fall into
		/// the default case and so depend on TraceEnabled here, unlike a direct Diagnostic call.
		/// </summary>
		public virtual void Trace(TraceMessage tmsg)
		{
			switch (tmsg.Type)
			{
				case TraceMessageType.Debug:
					if (!m_debugEnabled)
						return;

					break;
				case TraceMessageType.Error:
					if (!m_errorEnabled)
						return;

					break;
				case TraceMessageType.Warning:					
					if (!m_warningEnabled)
						return;

					break;
				default:
					if (!m_traceEnabled)
						return;

					break;
			}

			if (Asynchronous)
				AddTrace(tmsg);
			else
				lock (m_listenersLock) DoTrace(tmsg);
		}

		public virtual void LogWin32GuiResources()
		{
			int gdiHandleCount = Win32API.GetGdiResources(true);
			int userHandleCount = Win32API.GetUserResources(false);

			// Going through Debug, the counts are logged only when DebugEnabled is true.
			Debug("*** Win32 memory allocation: gdi={0}  - user={1}", gdiHandleCount, userHandleCount);					
		}

		/// <summary>
		/// A null config leaves the current settings; otherwise they are applied now and on every
		/// later change, via the event on Shared.Config rather than on the passed config. Each call
		/// adds another subscription.
		/// </summary>
		internal void Initialize(Config config)
		{
			if (config == null)
				return;

			ConfigChanged(config);
			Shared.Config.ConfigChanged += new Config.ConfigChangedEventHandler(ConfigChanged);
		}

/*--------------------------------------------------------------------*/

		private void ConfigChanged(Config config)
		{
			XmlNode node = config.MyConfig.SelectSingleNode("/configuration/lr/tracer");
			// When the tracer node is missing, the current flags and listeners stay as they are.
			if (node != null)
				Initialize(node);
		}

		private void Initialize(XmlNode node)
		{
			// Only the exact text "true" enables a flag, so "True" or "1" count as off; when an
			// attribute is missing, error and warning default to on and trace, debug and async to
			// off.
			m_errorEnabled		= Xml.XmlLib.GetAttr(node, "error", "true") == "true"; 
			m_warningEnabled	= Xml.XmlLib.GetAttr(node, "warning", "true") == "true"; 
			m_traceEnabled		= Xml.XmlLib.GetAttr(node, "trace", "false") == "true"; 
			m_debugEnabled		= Xml.XmlLib.GetAttr(node, "debug", "false") == "true"; 
			m_async				= Xml.XmlLib.GetAttr(node, "async", "false") == "true"; 

			lock (m_listenersLock)
			{
				// The list is rebuilt under the same lock the drain thread takes per message, so
				// queued messages go to whichever list exists when they are dequeued.
				m_listeners.Clear();
		
				XmlNodeList nodes	= node.SelectNodes(
					"listeners/listener");

				foreach (XmlNode node2 in nodes)			
					AddListener(node2);			
			}
		}

		private void AddListener(XmlNode node)
		{
			// Any value other than exactly "true" skips the entry.
			if (Xml.XmlLib.GetAttr(node, "enabled", "true") != "true")
				return;
			
			string filename = Xml.XmlLib.GetAttr(node, "assembly");
			string typename = Xml.XmlLib.GetAttr(node, "type");
			// The options built from the node reach the listener's constructor; TextFileListener,
			// for one, reads "fname" and "prefix" from them.
			Options options = new Options(node);

			TracerListener listener = CreateListener(filename, typename, options);
			// An entry whose type is not found gives null and is skipped with no message.
			if (listener != null)
				m_listeners.Add(listener);
		}

		private TracerListener CreateListener(string filename, string typename, Options args)
		{
			Assembly asm = null;

			// With no assembly attribute the type is looked up in this library's own assembly;
			// otherwise the assembly is loaded from the given file path.
			if (StdLib.IsNullOrEmpty(filename))
				asm = GetType().Assembly;
			else
				asm = Assembly.LoadFrom(filename);					

			// The lookup is case-sensitive and returns null instead of throwing, so the type name
			// must match its full namespace-qualified name exactly.
			Type type = asm.GetType(typename, false, false);
			if (type == null)				
				return null;
			
			// CreateInstance with these flags calls a constructor, public or not, that takes one
			// Options argument; a type without one throws MissingMethodException, and a type that
			// is not a TracerListener fails the cast.
			BindingFlags flags = BindingFlags.DeclaredOnly 
				| BindingFlags.Instance | BindingFlags.Public 
				| BindingFlags.NonPublic | BindingFlags.CreateInstance;

			return (TracerListener)type.InvokeMember(null, flags, null, null, new object[] { args });
		}

		private string Format(string format, object[] args)
		{
			StringBuilder sb = new StringBuilder();
			// A format with more placeholders than arguments throws FormatException to the caller
			// here, before anything is queued or written.
			sb.AppendFormat(format, args);

			return sb.ToString();
		}

		private void DoWrite(string msg)
		{
			// With no listeners the message goes to the fallback listener and stops there.
			if (m_listeners.Count == 0)
			{
				if (m_defaultListener != null)
					m_defaultListener.Write(msg);
				return;
			}
			
			foreach (TracerListener listener in m_listeners)
				listener.Write(msg);

		}

		private void DoWrite(Exception e, string msg)
		{
			if (m_listeners.Count == 0)
				m_defaultListener.Write(e, msg);
			
			foreach (TracerListener listener in m_listeners)
				listener.Write(e, msg);

		}

		private void DoError(string msg)
		{			
			if (m_listeners.Count == 0)
				m_defaultListener.Error(msg);
			
			foreach (TracerListener listener in m_listeners)
				listener.Error(msg);
		}

		private void DoError(Exception e, string msg)
		{
			if (m_listeners.Count == 0)
				m_defaultListener.Error(e, msg);
			
			foreach (TracerListener listener in m_listeners)
				listener.Error(e, msg);
		}

		private void DoWarning(string msg)
		{
			if (m_listeners.Count == 0)
				m_defaultListener.Warning(msg);
			
			foreach (TracerListener listener in m_listeners)
				listener.Warning(msg);
		}

		private void DoWarning(Exception e, string msg)
		{
			if (m_listeners.Count == 0)
				m_defaultListener.Warning(e, msg);
			
			foreach (TracerListener listener in m_listeners)
				listener.Warning(e, msg);
		}

		private void DoDebug(string msg)
		{			
			if (m_listeners.Count == 0)
				m_defaultListener.Debug(msg);
			
			foreach (TracerListener listener in m_listeners)
				listener.Debug(msg);

		}

		private void DoDebug(Exception e, string msg)
		{
			if (m_listeners.Count == 0)
				m_defaultListener.Debug(e, msg);
			
			foreach (TracerListener listener in m_listeners)
				listener.Debug(e, msg);

		}

		private void DoDiagnostic(string msg)
		{		
			// diagnostics don't have attachable listeners (too costly to attach listeners!)
			Debugger.Log(0, "", "\n");	
			
			if (msg != null)			
				Debugger.Log(0, "", msg);						
		}

		private void DoDiagnostic(Exception e, string msg)
		{
			DoDiagnostic(msg);

			if (e != null)
				Debugger.Log(0, "", "\n" + e);
		}

		private void AddTrace(TraceMessage tmsg)
		{
			// The queue is locked only for the enqueue; the event is set after the lock is
			// released.
			lock (MyMessages)
			{
				MyMessages.Enqueue(tmsg);
			}

			TraceWaitEvent.Set();
		}

		/// <summary>
		/// An AutoResetEvent folds several Set calls made before the thread wakes into one wake-up,
		/// which is why the loop drains the whole queue each time.
		/// </summary>
		private AutoResetEvent TraceWaitEvent = new AutoResetEvent(false);

		private void DoTrace(TraceMessage tmsg)
		{
			// Picks the Do method for the message type, using its exception overload when one is
			// attached; Trace and any other type go to DoWrite.
			switch (tmsg.Type)
			{
				case TraceMessageType.Debug:
					if (tmsg.Exception == null)
						DoDebug(tmsg.Message);
					else
						DoDebug(tmsg.Exception, tmsg.Message);
					return;
				case TraceMessageType.Error:
					if (tmsg.Exception == null)
						DoError(tmsg.Message);
					else
						DoError(tmsg.Exception, tmsg.Message);
					return;
				case TraceMessageType.Warning:
					if (tmsg.Exception == null)
						DoWarning(tmsg.Message);
					else
						DoWarning(tmsg.Exception, tmsg.Message);
					return;
				case TraceMessageType.Diagnostic:
					if (tmsg.Exception == null)
						DoDiagnostic(tmsg.Message);
					else
						DoDiagnostic(tmsg.Exception, tmsg.Message);
					return;
				default:
					if (tmsg.Exception == null)
						DoWrite(tmsg.Message);
					else
						DoWrite(tmsg.Exception, tmsg.Message);
					return;
			}
		}

		private void TraceMessagesMainLoop()
		{
			while (true)
			{
				TraceWaitEvent.WaitOne();

				while (true)
				{				
					TraceMessage tmsg;

					lock (MyMessages)
					{
						// A message queued after this empty check calls Set, which leaves the
						// event signalled, so the next WaitOne returns at once and the message is
						// still handled.
						if (MyMessages.Count <= 0)
							break;

						tmsg = MyMessages.Dequeue();
					}			

					// The queue lock is released before the listeners run, so callers can keep
					// queuing while a listener writes; the listener lock is taken once per
					// message.
					lock (m_listenersLock)
					{
						DoTrace(tmsg);
					}
				}			
			}
		}

/*--------------------------------------------------------------------*/

		private ArrayList m_listeners					= new ArrayList();
		private readonly object m_listenersLock			= new object();
		/// <summary>
		/// SystemTracesListener has only empty methods, so with no listeners configured, messages
		/// are dropped.
		/// </summary>
		private TracerListener m_defaultListener		= new SystemTracesListener();
		private bool m_errorEnabled						= true;
		/// <summary>
		/// Warnings start off here, although a configuration node without a warning attribute turns
		/// them on.
		/// </summary>
		private bool m_warningEnabled					= false;
		private bool m_traceEnabled						= false;
		private bool m_debugEnabled						= false;
		private bool m_async							= false;

		private Thread m_tracingThread;
		/// <summary>
		/// Messages come out in the order they went in; the queue is guarded by locking on the
		/// queue itself.
		/// </summary>
		private System.Collections.Generic.Queue<TraceMessage>				MyMessages = new System.Collections.Generic.Queue<TraceMessage>();
	}

	public class NullTracer : Tracer
	{
		
		public NullTracer() : base() {}
		/// <summary>
		/// The config is ignored, but the implicit base constructor still runs and starts the drain
		/// thread.
		/// </summary>
		public NullTracer(Config config) {}
		public override void Write(string format, params object[] args) {}
		public override void Write(Exception e, string format, params object[] args) {}
		public override void Error(string format, params object[] args) {}
		public override void Error(Exception e, string format, params object[] args) {}
		public override void Warning(string format, params object[] args) {}
		public override void Warning(Exception e, string format, params object[] args) {}

		public override void Debug(string format, params object[] args) {}
		public override void Debug(Exception e, string format, params object[] args) {}
		public override void Assert(bool condition, string message, string messageDetail) {}
		/// <summary>
		/// Diagnostic is not overridden, so a NullTracer still sends diagnostics to the debugger,
		/// while AopLog and LogWin32GuiResources end in the empty Write and Debug.
		/// </summary>
		public override void Trace(TraceMessage tmsg) {}
	}

}
