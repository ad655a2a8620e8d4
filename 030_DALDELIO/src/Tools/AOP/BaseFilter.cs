/*
 * Writes intercepted NAop method calls to the trace log as indented lines. Each IAspect callback
 * is passed on to the instance held in m_Singleton, so the indentation counter of that shared
 * instance is the one that changes. When m_Singleton is null, the callbacks do nothing.
 * HandleBeforeInvoke and HandleAfterInvoke must run in pairs, because the indentation one adds is
 * the indentation the other removes. Every line goes through WriteLine, which formats it, indents
 * it, wraps it in LineFormatString and passes it to WriteLog.
 */
using System;
using NAop;
using System.Reflection;

namespace DALDELIO.Tools.AOP
{
	public class BaseFilter : IAspect 
	{
		#region Private data members

		protected BaseFilter m_Singleton;
		protected string LineFormatString { get { return _LineFormatString; } set { _LineFormatString = value; } }
		private   string _LineFormatString = "**** AOP FILTER: {0}";
		/// <summary>
		/// Indentation in spaces, changed by 2 on each Indent or UnIndent call; it must stay
		/// non-negative, because WriteLine builds the indent with new String(' ', m_nIndent).
		/// </summary>
		private int m_nIndent;

		#endregion
	
		#region Construction

		public BaseFilter(BaseFilter singleton)
		{
			m_Singleton = singleton;
		}

		public BaseFilter(BaseFilter singleton, string fmtstr ):this(singleton)
		{
			LineFormatString = fmtstr;
		}


		#endregion
	
		#region IAspect implementation

		void IAspect.BeforeInvoke(IAopContext context)
		{
			if( m_Singleton != null )
				m_Singleton.HandleBeforeInvoke( context );
		}

		void IAspect.AfterInvoke(IAopContext context)
		{
			if( m_Singleton != null )
				m_Singleton.HandleAfterInvoke( context );
		}

		#endregion

		#region Handlers - This is where we provide value-added behavior

		protected void Indent()
		{
			m_nIndent += 2;
		}

		protected void UnIndent()
		{
			m_nIndent -= 2;
		}

		[System.CLSCompliant(false)]
		protected virtual void HandleBeforeInvoke(IAopContext context)
		{
			// Indents once for the banner and once for the body, and HandleAfterInvoke removes
			// both, so each nested call adds 4 spaces.
			Indent();
			WriteLine("**************************************************************");
			WriteLine("BeginInvoke {0}", GetInvokedMethod(context) );
			Indent();

			ShowCallContextSignature( context );
		}

		[System.CLSCompliant(false)]
		protected virtual void HandleAfterInvoke(IAopContext context)
		{
			UnIndent();
			WriteLine("EndInvoke {0}", GetInvokedMethod(context) );
			WriteLine("**************************************************************");
			WriteLine("");
			UnIndent();
		}

		#endregion
	
		#region Utils

		[System.CLSCompliant(false)]
		protected void TraceContext( IAopContext context )
		{
			WriteLine("context: {0}",context.ToString());
			WriteLine("  Exception    : {0}",context.Exception       );
			WriteLine("  InsteadMethod: {0}",context.InsteadMethod   );
			WriteLine("  InvokeType   : {0}",context.InvokeType      );
			WriteLine("  Method       : {0}",GetInvokedMethod(context) );
			WriteLine("  Parameters   : {0}",GetInvokedParams(context)  );
			WriteLine("  ReturnValue  : {0}",context.ReturnValue     );
			if( context.Target != null )
			{
				Type t = context.Target.GetType();
				WriteLine("  Target       : {0}",t.FullName);
				WriteLine("  Target base  : {0}",t.BaseType.FullName);
			}
		}
		
		[System.CLSCompliant(false)]
		protected void ShowCallContextSignature( IAopContext context )
		{
			string method = GetInvokedMethod( context );
			string @params = GetInvokedParams( context );
			WriteLine("{0}({1})", 
				method,
				@params );
		}
		      
		
		[System.CLSCompliant(false)]
		protected string GetInvokedMethod( IAopContext context )
		{
			string res = "";

			if( context.Target != null )
			{
				// Starts from the base type of the target's runtime type. If that type is named
				// NAOP_X and its own base is named X, it moves up to X, so NAOP_Order deriving
				// from Order is reported as Order.
				Type t = context.Target.GetType().BaseType;
				String cname = "NAOP_";
				String tname = t.Name;
				if( t.BaseType != null && tname.StartsWith( cname ) &&
					tname.Substring( cname.Length ).Equals( t.BaseType.Name ) )
					t = t.BaseType;

				res = t.FullName + ".";
			}

			// Constructors are reported with the name .ctor after the type prefix.
			if( context.Method is ConstructorInfo )
			{
				return res + ".ctor";
			}

			return res + context.Method.Name;
		}

		[System.CLSCompliant(false)]
		protected string GetInvokedParams( IAopContext context )
		{
			if( context.Parameters == null )
				return "";

			return Serialized( context.Parameters );
		}

		protected string Serialized( object param )
		{
			if( param == null )return "<null>";
			// Strings and chars are put in double quotes so that empty or blank values still show.
			if( param is string || param is char )
				return "\"" + param.ToString() + "\"";

			if( param is object[] )
			{
				string res = "";
				object[] src = ((object[])param);
				// Serializes at most five items and recurses into nested arrays; for example,
				// seven items give the first five joined by commas, then "...".
				int count = Math.Min( 5, src.Length );
				for( int i = 0; i < count; i++ )
				{
					string item = Serialized( src[i] );
					if( i > 0 )
						res += ", " + item;
					else res = item;
				}
				
				if( count < src.Length )
					res += "...";

				return res;
			}
			return param.ToString();
		}

		protected virtual void WriteLine( string fmt, params object[] args)
		{
			// For example, with an indent of 4 and the default format, WriteLine("x") logs "****
			// AOP FILTER:     x".
			string buf = String.Format( fmt, args );
			string indent = new String(' ', m_nIndent);
			WriteLog( String.Format( LineFormatString, indent + buf ) );
			return;

		}

		/// <summary>
		/// Overridable output step; the default passes the finished line as an argument to "{0}",
		/// so any braces in it are not parsed as format items again.
		/// </summary>
		protected virtual void WriteLog( string line )
		{
			Shared.Tracer.AopLog("{0}",line);
		}

		#endregion

	}
}
