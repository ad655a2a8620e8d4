/*
 * Static entry points that build proxies either with a fixed aspect collection wrapped in an
 * AopHandle or with a handler the caller supplies. They can also wrap an existing object or return
 * just the proxy type. Every call goes through one lazily created instance and the AopBaseFactory
 * methods.
 */
using System;
using NAop.AopBase;
namespace NAop
{
	public class AopFactory:AopBaseFactory
	{
		private AopFactory()
		{
		}
		static AopFactory fac=null;
		private static AopFactory GetInstance()
		{
			if(fac==null)
			{
				// Created on the first call and reused after that.
				fac=new AopFactory();
			}
			return fac;
		}

		public static object Create(System.Type obj,object[] param,AopAspectCollection aspects)
		{
			return AopFactory.GetInstance().NewInstance(obj,param,new AopHandle(aspects));
		}

		public static object Create(System.Type obj,AopAspectCollection aspects)
		{
			// An empty argument array is passed, not null.
			return AopFactory.GetInstance().NewInstance(obj,new Object[]{},new AopHandle(aspects));
		}

		public static object CreateByHandle(Type obj, IAopInvoke handler)
		{
			return AopFactory.GetInstance().NewInstance(obj,new Object[]{},handler);
		}
		public static object CreateByHandle(Type obj,object [] param, IAopInvoke handler)
		{
			return AopFactory.GetInstance().NewInstance(obj,param,handler);
		}
		public static object CreateByObject(object obj, IAopInvoke handler)
		{
			return AopFactory.GetInstance().NewInstance(obj,handler);
		}

	    public static Type CreateProxyType(Type objType)
	    {
	        return AopFactory.GetInstance ().GetProxyType ( objType );
	    }
	}
}
