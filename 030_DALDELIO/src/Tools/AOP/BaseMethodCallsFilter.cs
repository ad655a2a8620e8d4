/*
 * Logs one Enter line and one Leave line per intercepted call instead of the base banners, adding
 * 2 spaces of indentation per nesting level. The static constructor creates the shared instance
 * while Singleton is still null, so that instance has no forwarding target, and every later
 * instance forwards to it.
 */
using System;
using NAop;


namespace DALDELIO.Tools.AOP
{
	public class BaseMethodCallsFilter : BaseFilter
	{
		private static BaseFilter Singleton;
		static BaseMethodCallsFilter()
		{
			Singleton = new BaseMethodCallsFilter();
		}

		public BaseMethodCallsFilter() : base ( Singleton )
		{
		}

		[System.CLSCompliant(false)]
		protected override void HandleBeforeInvoke(IAopContext context)
		{
			string method = GetInvokedMethod( context );
			string @params = GetInvokedParams( context );
			Indent();
			WriteLine("Enter {0}({1})",method,@params);
		}


		[System.CLSCompliant(false)]
		protected override void HandleAfterInvoke(IAopContext context)
		{
			string method = GetInvokedMethod( context );
			WriteLine("Leave {0}",method);
			UnIndent();
		}

	}
}
