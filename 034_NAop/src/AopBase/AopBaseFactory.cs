/*
 * Builds proxy objects that send calls through an IAopInvoke handler, leaving proxy type
 * generation and construction to ProxyFactory. One path creates a fresh proxy from a type and
 * constructor arguments. The other wraps an object that already exists: it creates the proxy
 * without running constructors, gives it the handler, and then either points it at the original
 * object or copies the original's fields into it so that the proxy is its own target.
 */
using System;
using System.Reflection;
using NAop.AopBase;
using NAop.AopConfiguration;

namespace NAop.AopBase
{
    /// <summary>
    /// 工厂类
    /// </summary>
    public class AopBaseFactory
    {
        /// <summary>
        /// 为一个类创建动态AOP对象
        /// </summary>
        /// <param name="objType">被创建对象的类型</param>
        /// <param name="parameters">被创建对象构造函数参数</param>
        /// <param name="handle">AOP外壳</param>
        /// <returns>代理对象</returns>
        public virtual object NewInstance ( Type objType , object[] parameters , IAopInvoke handle )
        {
          return ProxyFactory.GetInstance().Create ( handle , objType , parameters );
        }

        public virtual object NewInstance ( object obj , IAopInvoke handle )
        {
            Type type=obj.GetType();
            Type proxyType=ProxyFactory.GetInstance().GetProxyType(type);
            // GetUninitializedObject runs no constructor, so the proxy's state comes only from the
            // handler, the target and any fields copied below.
            object result=System.Runtime.Serialization.FormatterServices.GetUninitializedObject(proxyType);
            ((IAopHandler)result).SetAopHandler(handle);
            // For a sealed type, calls are forwarded to the original object. Otherwise the proxy
            // becomes its own target and takes over the original's state.
            if(obj.GetType().IsSealed)
            {
                ((IAopTarget)result).SetAopTarget(obj);
            }
            else
            {
                ((IAopTarget)result).SetAopTarget(result);
                // GetFields on a derived type does not return private fields declared on its base
                // types, so the loop visits each level of the hierarchy up to Object.
                for(Type ptype=type;ptype!=null;ptype=ptype.BaseType)
                {
                    FieldInfo[] fields=ptype.GetFields(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
                    foreach(FieldInfo field in fields)
                    {
                        // Values are copied as they are, so reference-typed fields in the proxy
                        // point to the same objects the original holds.
                        field.SetValue(result,field.GetValue(obj));
                    }
                }
                
            }
            return result;
        }

        public virtual Type GetProxyType ( Type objType )
        {
            return ProxyFactory.GetInstance().GetProxyType(objType);

        }
    }
}
