/*
 * Holds a target, a method and an argument array. AopBaseHandle invokes these in place of the
 * intercepted call when InvokeType is Instead, and AopContext inherits them to describe the
 * intercepted call.
 */
using System.Reflection;
namespace NAop
{
	public class AopInsteadMethod:IAopMethodInfo
	{
		object _target;
		object[] _prarmaeters;
		MethodBase _method;
		#region IAopTargetInfo 成员

		public object Target
		{
			get
			{
				return _target;
			}
			set
			{
				_target = value;
			}
		}

		public MethodBase Method
		{
			get
			{
				return _method;
			}
			set
			{
				_method = value;
			}
		}

		public object[] Parameters
		{
			get
			{
				return _prarmaeters;
			}
			set
			{
				_prarmaeters = value;
			}
		}
		#endregion
	}
}
