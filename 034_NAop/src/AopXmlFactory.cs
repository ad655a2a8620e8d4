/*
 * Creates proxies handled by an AopXmlHandle, so their aspects come from XML configuration
 * whenever a method runs.
 */
using System;
using NAop.AopBase;
namespace NAop
{
    /// <summary>
    /// AOP工厂类
    /// </summary>
    public class AopXmlFactory:AopBaseFactory
    {
        private AopXmlFactory()
        {
            
        }

        //创建类实例
        public static object Create(System.Type obj)
        {

            return Create(obj,new Object[]{});
        }
        //创建类实例，并检查是否需要进行拦截代理
        public static object Create(System.Type obj,Object[] param)
        {
            // Each object gets a new factory and handle, so each object has its own context.
            return new AopXmlFactory().NewInstance(obj,param,new AopXmlHandle());
        }

        

    }
}
