/*
 * Per-call state shared by the handle and its aspects. Target, Method and Parameters are
 * inherited, and the invoke mode, replacement method, return value and exception are added here.
 * Aspects set InvokeType and InsteadMethod in BeforeInvoke to redirect the call.
 */
using System;
namespace NAop
{
	public class AopContext:AopInsteadMethod,IAopContext
	{
		
		object _retvalue;
		Exception _exception;
		InvokeTypes _invoketype;
		IAopMethodInfo _insteadmethod;
		#region IAopContext 成员

		public InvokeTypes InvokeType
		{
			get
			{
				return _invoketype;
			}
			set
			{
				this._invoketype = value;

			}
		}

		public object ReturnValue
		{
			get
			{
				return _retvalue;
			}
			set
			{
				_retvalue = value;
			}
		}

		public Exception Exception
		{
			get
			{
				return _exception;
			}
			set
			{
				_exception = value;
			}
		}

		public IAopMethodInfo InsteadMethod
		{
			get
			{

				return _insteadmethod;
			}
			set
			{
				_insteadmethod = value;
			}
		}
		#endregion
	}
}
