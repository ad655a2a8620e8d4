/*
 * Declares an aspect that can also run a call from its target, method name, reflected method and
 * arguments, returning the result.
 */
using System.Reflection;

namespace NAop.AopBase
{
    public interface IAopInvoke : NAop.IAspect
    {
        object Invoke(object target,string methodName, MethodBase method, object[] parameters);
    }
}
