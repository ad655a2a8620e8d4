/*
 * Runs one intercepted call. It stores the target, method and arguments in a context object, lets
 * each aspect run BeforeInvoke in list order, and then calls the real method, a constructor, or a
 * replacement the aspects chose. AfterInvoke then runs in reverse order. An exception thrown by
 * the call is caught and kept in the context, so AfterInvoke always runs, and aspects can read or
 * clear the exception or change the return value before it is rethrown or returned. The same
 * context object is reused for every call made through one handle.
 */
using System;
using System.Reflection;
using NAop.AopBase;
using System.Runtime;

namespace NAop.AopBase
{
	//AOP外壳
	public class AopBaseHandle:IAopInvoke
	{
		[ CLSCompliant ( false ) ]
		protected AopAspectCollection _aspects;
        protected IAopContext context;
		public AopAspectCollection Aspects
		{
			get
			{
				return _aspects;
			}
			set
			{
				_aspects = value;
			}
		}

		public AopBaseHandle(IAopContext Context)
		{
			_aspects=new AopAspectCollection();
            context=Context;
		}
		
        /// <summary>
        /// The cache is keyed by method name only; a cached method whose type the target is not
        /// an instance of is looked up again by reflection (the cache keeps the first one), and
        /// overloads are not told apart.
        /// </summary>
        private MethodInfo GetInvokedMethod ( object target , string methodName )
        {
            MethodInfo method;
            //先试着在针对方法的对象映射中查找缓存的元数据
            method = MetaDataFactory.GetTargetMethod( methodName );
            if ( method == null || !method.DeclaringType.IsInstanceOfType( target ) )
            {
                //无法在元数据映射中找到相应的元数据，则通过反射生成这一元数据
                //获取被调用方法的方法对象
                method = target.GetType().GetMethod( methodName );
                //保存被调用方法的元数据
                MetaDataFactory.AddTargetMethods( method);
            }
            return method;
        }
        #region IAopInvoke 成员
        public virtual void BeforeInvoke ( IAopContext context )
        {
            foreach(IAspect aspect in this._aspects)
            {
                aspect.BeforeInvoke(context);
            }
        }

        public virtual void AfterInvoke ( IAopContext context )
        {
            IAspect aspect;
            // Reverse order nests the aspects like wrappers: with aspects A and B the sequence is
            // A.Before, B.Before, call, B.After, A.After.
            for(int i=_aspects.Count-1;i>=0;i--)
            {
                aspect=_aspects[i];
                aspect.AfterInvoke(context);
            }
        }

        public virtual object Invoke ( object target , string methodName , MethodBase method , object[] parameters )
        {
            object returnValue = null;//方法返回值
            Exception ex = null;//方法执行时抛出的异常

            // These are overwritten on every call, so the context only describes the most recent
            // call through this handle.
            context.Target=target;
            context.Method=method;
            context.Parameters=parameters;
            //在方法调用前进行拦截
            this.BeforeInvoke ( context );
          
            try
            {
                // Aspects choose the mode in BeforeInvoke. If the mode is neither Normal nor
                // Instead, no call is made and ReturnValue stays null.
                if(context.InvokeType==InvokeTypes.Normal)
                {
                    // A constructor with no target creates a new object, and that new object
                    // becomes the return value.
                    if(target==null&&method is ConstructorInfo)
                    {
                        // context.Parameters is used rather than the parameters argument, so
                        // arguments replaced by an aspect in BeforeInvoke take effect.
                        returnValue=((ConstructorInfo)method).Invoke(context.Parameters);
                    }
                    else if(method is ConstructorInfo)
                    {
                        // Invoking a constructor on an existing object runs it against that
                        // instance and returns null.
                        returnValue=((ConstructorInfo)method).Invoke(target,context.Parameters);
                    }
                    else
                    {
                        // A method the target implements explicitly has no public name to find,
                        // so the interface method the proxy passed is invoked on the target.
                        returnValue = ( GetInvokedMethod(target,methodName ) ?? (MethodInfo)method ).Invoke ( target , context.Parameters );
                    }
                }
                else if(context.InvokeType==InvokeTypes.Instead)
                {
                    // The replacement is dispatched the same way as the normal call, using the
                    // target, method and arguments the aspect put in InsteadMethod.
                    if(context.InsteadMethod.Target==null&&context.InsteadMethod.Method is ConstructorInfo)
                    {
                        returnValue=((ConstructorInfo)context.InsteadMethod.Method).Invoke(context.InsteadMethod.Parameters);
                    }
                    else if(context.InsteadMethod.Method is ConstructorInfo)
                    {
                        returnValue=((ConstructorInfo)context.InsteadMethod.Method).Invoke(context.InsteadMethod.Target,context.InsteadMethod.Parameters);
                    }
                    else
                    {
                        returnValue = context.InsteadMethod.Method.Invoke ( context.InsteadMethod.Target , context.InsteadMethod.Parameters );
                    }
                }

            }
            catch ( Exception e )
            {
                // An exception thrown inside a method called through reflection arrives wrapped in
                // a TargetInvocationException.
                ex = e;
            }
            finally
            {
                // Both outcomes are written to the context before AfterInvoke, so aspects see
                // either the result or the failure.
                context.ReturnValue = returnValue;
                context.Exception = ex;
            }

            //方法完成返回返回
            this.AfterInvoke ( context );
            // If an aspect clears Exception in AfterInvoke, the failure turns into a normal return
            // of ReturnValue.
            if(context.Exception!=null)
            throw context.Exception;
            return context.ReturnValue;
        }
		#endregion
	}
}
