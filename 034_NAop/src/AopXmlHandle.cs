/*
 * A handle that reloads its aspects from XML configuration before every intercepted call and then
 * runs the base invocation.
 */
using System.Reflection;
using NAop.AopBase;
using NAop.AopConfiguration;

namespace NAop
{
	//动态Xml配置文件AOP外壳
	public class AopXmlHandle:AopBaseHandle
	{

        public AopXmlHandle() :base(new AopContext())
		{
		}

        private void InitailAspects ( MethodBase method )
        {
            // GetAspects builds new instances on every call, so aspects keep no state from one
            // call to the next, and configuration changes apply to the next call.
            _aspects = AspectConfig.GetAspects ( method );
        }
        //覆盖Invoke方法，调用前按配置载入Aspect
        public override object Invoke ( object target , string methodName , MethodBase method , object[] parameters )
        {
            InitailAspects ( method );
            return base.Invoke ( target , methodName , method , parameters );
        }
    }
}
