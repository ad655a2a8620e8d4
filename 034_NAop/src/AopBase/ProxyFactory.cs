/*
 * Builds proxy types at runtime with Reflection.Emit so that calls on an object can be routed
 * through an IAopInvoke handler. GetProxyType decides which kind to build. An unsealed class gets
 * a subclass that overrides its virtual methods and implements its interfaces. A sealed class with
 * interfaces gets a new class that holds a real instance in a field and implements only those
 * interfaces. Every generated constructor and method reads a handler field and a target field;
 * when the handler is non-null, it packs the arguments into an object[], calls IAopInvoke.Invoke
 * with metadata registered in MetaDataFactory, and copies ref values back.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace NAop.AopBase
{
	public class ProxyFactory
	{
		/// <summary>
		/// The single shared factory, created lazily by CreateInstance, which also builds the
		/// dynamic assembly that all proxies are defined in.
		/// </summary>
		private static ProxyFactory instance;
		/// <summary>
		/// Module that every proxy type is defined in; CreateType and CreateSealClass rebuild the
		/// assembly if this is null.
		/// </summary>
		private ModuleBuilder moduleBuilder;
		private AssemblyBuilder assemblyBuilder;
	
		/// <summary>
		/// Guards both singleton creation and proxy-type building, so only one proxy type is
		/// emitted at a time.
		/// </summary>
		private static object lockObj = new object();

		/// <summary>
		/// Maps each of the 14 primitive types to the ldind opcode that reads it through an
		/// address; used to dereference ref arguments and unboxed return values.
		/// </summary>
		private static readonly Hashtable opCodeTypeMapper = new Hashtable();
		/// <summary>
		/// Maps the same 14 primitives to the stind opcode that writes through an address. Signed
		/// and unsigned types share an opcode because a store depends only on width, e.g. byte and
		/// sbyte both use Stind_I1.
		/// </summary>
		private static readonly Hashtable opCodeTypeSD = new Hashtable();

		static ProxyFactory()
		{
			opCodeTypeMapper.Add(typeof(bool), OpCodes.Ldind_I1);
			opCodeTypeMapper.Add(typeof(sbyte), OpCodes.Ldind_I1);
			opCodeTypeMapper.Add(typeof(short), OpCodes.Ldind_I2);
			opCodeTypeMapper.Add(typeof(int), OpCodes.Ldind_I4);
			opCodeTypeMapper.Add(typeof(IntPtr), OpCodes.Ldind_I);
			opCodeTypeMapper.Add(typeof(long), OpCodes.Ldind_I8);
			opCodeTypeMapper.Add(typeof(double), OpCodes.Ldind_R8);
			opCodeTypeMapper.Add(typeof(float), OpCodes.Ldind_R4);
			opCodeTypeMapper.Add(typeof(byte), OpCodes.Ldind_U1);
			opCodeTypeMapper.Add(typeof(UInt16), OpCodes.Ldind_U2);
			opCodeTypeMapper.Add(typeof(char), OpCodes.Ldind_U2);
			opCodeTypeMapper.Add(typeof(UInt32), OpCodes.Ldind_U4);
			opCodeTypeMapper.Add(typeof(UIntPtr), OpCodes.Ldind_I);
			opCodeTypeMapper.Add(typeof(UInt64), OpCodes.Ldind_I8);

			opCodeTypeSD.Add(typeof(bool), OpCodes.Stind_I1);
			opCodeTypeSD.Add(typeof(sbyte), OpCodes.Stind_I1);
			opCodeTypeSD.Add(typeof(short), OpCodes.Stind_I2);
			opCodeTypeSD.Add(typeof(int), OpCodes.Stind_I4);
			opCodeTypeSD.Add(typeof(IntPtr), OpCodes.Stind_I);
			opCodeTypeSD.Add(typeof(long), OpCodes.Stind_I8);
			opCodeTypeSD.Add(typeof(double), OpCodes.Stind_R8);
			opCodeTypeSD.Add(typeof(float), OpCodes.Stind_R4);
			opCodeTypeSD.Add(typeof(byte), OpCodes.Stind_I1);
			opCodeTypeSD.Add(typeof(ushort), OpCodes.Stind_I2);
			opCodeTypeSD.Add(typeof(char), OpCodes.Stind_I2);
			opCodeTypeSD.Add(typeof(uint), OpCodes.Stind_I4);
			opCodeTypeSD.Add(typeof(UIntPtr), OpCodes.Stind_I);
			opCodeTypeSD.Add(typeof(ulong), OpCodes.Stind_I8);
		}
		
		/// <summary>
		/// Proxy types already built, keyed by the hash code of the proxied type. Synchronized
		/// makes single reads and writes atomic, while the lock in GetProxyType covers the
		/// check-then-add.
		/// </summary>
		Hashtable typeMap = Hashtable.Synchronized(new Hashtable());

		private ProxyFactory()
		{
		}

		/// <summary>
		/// Checks instance without the lock and only enters CreateInstance while it is still null;
		/// CreateInstance checks again under the lock, so two racing callers end up with one
		/// factory.
		/// </summary>
		public static ProxyFactory GetInstance()
		{
			if (instance == null)
			{
				CreateInstance();
			}
			return instance;
		}

		private static void CreateInstance()
		{
			lock (lockObj)
			{
				if (instance == null)
				{
					instance = new ProxyFactory();
					instance.CreateAssembly();
				}
			}
		}
		
		/// <summary>
		/// Returns the cached proxy for objType or builds one. A non-sealed type gets a derived
		/// proxy from CreateType, and a sealed type gets a wrapper from CreateSealClass. A sealed
		/// type with no interfaces makes this throw, because the wrapper would have nothing to
		/// expose.
		/// </summary>
		public Type GetProxyType(Type objType)
		{
			// The cache is keyed by the type's hash code rather than the Type itself, so two types
			// with an equal hash would share one proxy.
			// The lock makes the check and the build one step, so a type is built only once.
			lock (lockObj)
			{
				Type proxyType = (Type) typeMap[objType.GetHashCode()];
				if (proxyType == null)
				{
					if (!objType.IsSealed)
					{
						proxyType = CreateType(objType);
						typeMap.Add(objType.GetHashCode(), proxyType);
					}
					else
					{
						if (objType.GetInterfaces().Length > 0)
						{
							proxyType = CreateSealClass(objType);
							typeMap.Add(objType.GetHashCode(), proxyType);
						}
						else
						{
							throw new Exception("Seal class can't have any interface");
						}
					}
				}
				return proxyType;
			}
		}
		
		/// <summary>
		/// Instantiates the proxy for objType through the generated constructor that takes the
		/// handler first and then the original arguments. Example: Create(h, typeof(Foo), new
		/// object[]{1, "a"}) calls the proxy constructor (IAopInvoke, int, string) with {h, 1,
		/// "a"}.
		/// </summary>
		public object Create(IAopInvoke handler, Type objType, object[] param)
		{
			//in order to create an instance, insert handler instance into parameters
			object[] ctorParams = new object[param.Length+1];
			ctorParams[0] = handler;

			for (int i=0; i< param.Length ; i++)
			{
				ctorParams[i+1] = param[i];
			}

			object proxyObj = Activator.CreateInstance(GetProxyType(objType), ctorParams);
			
			//reset "ref || out" parameter
			for (int i=0; i< param.Length; i++)
			{
				// Element i+1 of ctorParams corresponds to param[i], so the handler slot at index
				// 0 is skipped when copying back.
				param[i] = ctorParams[i+1];
			}
			return proxyObj;
		}
		
		// create dynamic assembly
		private void CreateAssembly()
		{
			// The assembly and module names are built from hash codes of the current domain and of
			// the assembly builder.
			AppDomain thisDomain = Thread.GetDomain();
			AssemblyName assemblyName = new AssemblyName();
			assemblyName.Name = thisDomain.GetHashCode() + "NAopProxyAssembly";
			assemblyName.Version=new Version(1, 0, 0, 0);
			assemblyBuilder=thisDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndSave);
			moduleBuilder = assemblyBuilder.DefineDynamicModule(assemblyBuilder.GetHashCode()+ "NAopProxyModule");
		}

		/// <summary>
		/// Builds a wrapper for a sealed type: a new class derived from Object, with a field
		/// holding a real instance of objType that calls are forwarded to, implementing objType's
		/// interfaces plus IAopHandler and IAopTarget. The type name is objType's hash code, and
		/// DefineType rejects a second type with the same name in one module; GetProxyType's cache
		/// keeps the same type from being built twice.
		/// </summary>
		private Type CreateSealClass(Type objType)
		{
			Type handlerType = typeof(IAopInvoke);
			if (moduleBuilder == null)
			{
				CreateAssembly();
			}

			// create class
			TypeAttributes attributes = TypeAttributes.Public;
			TypeBuilder typeBuilder = moduleBuilder.DefineType(objType.GetHashCode().ToString(), attributes, typeof(Object));

			// Add two private fields to the type.
			FieldBuilder handlerField = typeBuilder.DefineField(objType.GetHashCode() + "Handle", handlerType, FieldAttributes.Private);
			FieldBuilder targetField = typeBuilder.DefineField(objType.GetHashCode() + "target", typeof(Object), FieldAttributes.Private);

			//Create Constructor
			GenerateSealClassConstructor(objType, handlerField, targetField, typeBuilder);
			
			//Create Interface
			Type[] interfaces = objType.GetInterfaces();
			// objType.GetInterfaces returns every interface the class implements, including
			// inherited ones; GenerateSealClassInterface then walks each one's base interfaces
			// again.
			foreach (Type interfaceType in interfaces)
			{
				GenerateSealClassInterface(objType, interfaceType, handlerField, targetField, typeBuilder);
			}

			//Create IAopHandel
			GenerateHandle(handlerField, targetField, typeBuilder);

			//Create type
			Type type = typeBuilder.CreateType();
			return type;
		}
		
		/// <summary>
		/// Builds a proxy derived from objType. The order matters: constructors come first, then
		/// GenerateMethod overrides the public virtual methods and registers them with
		/// MetaDataFactory. Only after that does GenerateInterface add implementations, skipping
		/// methods for which CheckMethod returns true. CreateType finalizes the type, after which
		/// no member can be added.
		/// </summary>
		private Type CreateType(Type objType)
		{
			Type handlerType = typeof(IAopInvoke);
			if (moduleBuilder == null)
			{
				CreateAssembly();
			}

			// create class derived from the target type
			TypeAttributes attributes = TypeAttributes.Public;
			TypeBuilder typeBuilder = moduleBuilder.DefineType(objType.GetHashCode().ToString(), attributes, objType);

			// Add two private fields to the type.
			FieldBuilder handlerField = typeBuilder.DefineField(objType.GetHashCode() + "Handle", handlerType, FieldAttributes.Private);
			FieldBuilder targetField = typeBuilder.DefineField(objType.GetHashCode() + "target", typeof(Object), FieldAttributes.Private);

			//Create Constructor
			GenerateConstructor(objType, handlerField, targetField, typeBuilder);
			
			//Create Method
			GenerateMethod(objType, handlerField, targetField, typeBuilder);

			//Create Interface
			Type[] interfaces = objType.GetInterfaces();
			foreach (Type interfaceType in interfaces)
			{
				GenerateInterface(objType, interfaceType, handlerField, targetField, typeBuilder);
			}

			//Create IAopHandel
			GenerateHandle(handlerField, targetField, typeBuilder);

			//Create type
			Type type = typeBuilder.CreateType();
			return type;
		}

		/// <summary>
		/// Emits two public constructors for each public constructor of the sealed type. The first
		/// takes the handler followed by the original parameters. The second takes only the
		/// original parameters and leaves the handler null, so every call on that proxy goes
		/// straight to the wrapped object. Example: for Foo(int a) the proxy gets (IAopInvoke, int)
		/// and (int).
		/// </summary>
		private void GenerateSealClassConstructor(Type objType, FieldBuilder handlerField, FieldBuilder targetField, TypeBuilder typeBuilder)
		{
			ConstructorInfo[] objConstructor = objType.GetConstructors();
			ConstructorBuilder classConstructor;
			ILGenerator methodIL;
				
			Type[] objConstructorParams;
			ParameterInfo[] objConstructorParamsInfo;
			LocalBuilder local;
			Type[] cotorParameters;
			int numOfParam;
			int totalParams;
			Label aopEnd;
			foreach (ConstructorInfo conInfo in objConstructor)
			{
				// Registers the constructor so that the IL emitted below can fetch it at run time
				// through MetaDataFactory.GetCtor using its hash code.
				MetaDataFactory.Add(conInfo);
				
				objConstructorParamsInfo = conInfo.GetParameters();
				numOfParam = GetParameterTypes(objConstructorParamsInfo, out objConstructorParams);
					
				// One extra leading slot for the handler; the original parameters shift right by
				// one.
				totalParams = numOfParam + 1;
				cotorParameters = new Type[totalParams];
				cotorParameters[0] = typeof(IAopInvoke);
				Array.Copy(objConstructorParams, 0, cotorParameters, 1, numOfParam);
					
				classConstructor = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, cotorParameters);
				methodIL = classConstructor.GetILGenerator();
	
				aopEnd = methodIL.DefineLabel();

				//handlerField = arg1;
				EmitHadlerValue(methodIL, handlerField);

				
				// With a null handler the wrapped object is constructed directly. Its arguments
				// start at Ldarg 2, because arg 0 is the proxy and arg 1 the handler.
				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldfld, handlerField);
				methodIL.Emit(OpCodes.Brtrue_S, aopEnd);
				
				//create instance directly 
				
				methodIL.Emit(OpCodes.Ldarg_0);
				EmitPushArgs(methodIL, numOfParam, 2);
				methodIL.Emit(OpCodes.Newobj, conInfo);
				methodIL.Emit(OpCodes.Stfld, targetField);
				methodIL.Emit(OpCodes.Ret);
				
				methodIL.MarkLabel(aopEnd);
				// From here on is the handler path: the arguments, starting at index 2, are packed
				// into an object[] local.
				local = EmitPreParameters(methodIL, conInfo.GetParameters(), 2);

				//invoke real contructor
				methodIL.Emit(OpCodes.Ldarg_0);
				// The proxy reference pushed just above stays under the handler call, so the Stfld
				// below stores Invoke's result, the object the handler returns, as the wrapped
				// target.
				EmitCotorInvoke(methodIL, handlerField, targetField, conInfo, local);
				methodIL.Emit(OpCodes.Stfld, targetField);
				
				// Writes back to the caller's arguments any ref or out values that the handler
				// changed in the array.
				EmitAfterParameters(methodIL, local, conInfo.GetParameters(), 2);			
				methodIL.Emit(OpCodes.Ret);
				
				//Create constructor with no AOP
				classConstructor = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, objConstructorParams);
				methodIL = classConstructor.GetILGenerator();
				methodIL.Emit(OpCodes.Ldarg_0);
				EmitPushArgs(methodIL, numOfParam, 1);
				methodIL.Emit(OpCodes.Newobj, conInfo);
				methodIL.Emit(OpCodes.Stfld, targetField);
				methodIL.Emit(OpCodes.Ret);
			}
		}
		
		/// <summary>
		/// Emits two public constructors per public constructor of the base type, as for sealed
		/// wrappers, but here the proxy is its own target. Without a handler the base constructor
		/// is called directly; with one, the handler is invoked with the constructor's metadata
		/// instead.
		/// </summary>
		private void GenerateConstructor(Type objType, FieldBuilder handlerField, FieldBuilder targetField, TypeBuilder typeBuilder)
		{
			ConstructorInfo[] objConstructor = objType.GetConstructors();
			ConstructorBuilder classConstructor;
			ILGenerator methodIL;
				
			Type[] objConstructorParams;
			ParameterInfo[] objConstructorParamsInfo;
			Type[] cotorParameters;
			int numOfParam;
			int totalParams;
			foreach (ConstructorInfo conInfo in objConstructor)
			{
				MetaDataFactory.Add(conInfo);
				
				objConstructorParamsInfo = conInfo.GetParameters();
				numOfParam = GetParameterTypes(objConstructorParamsInfo, out objConstructorParams);
					
				totalParams = numOfParam + 1;
				cotorParameters = new Type[totalParams];
				cotorParameters[0] = typeof(IAopInvoke);
				Array.Copy(objConstructorParams, 0, cotorParameters, 1, numOfParam);
					
				classConstructor = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, cotorParameters);
				methodIL = classConstructor.GetILGenerator();
	
				Label aopEnd = methodIL.DefineLabel();

				//handlerField = arg1;
				EmitHadlerValue(methodIL, handlerField);

				// Sets targetField to the proxy itself before anything else, so both handler calls
				// and direct calls act on this object.
				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldarg_0);					
				methodIL.Emit(OpCodes.Stfld, targetField);
				
				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldfld, handlerField);
				methodIL.Emit(OpCodes.Brtrue_S, aopEnd);

				// Handler is null: call the base constructor non-virtually with the original
				// arguments, which start at Ldarg 2.
				methodIL.Emit(OpCodes.Ldarg_0);
				EmitPushArgs(methodIL, numOfParam, 2);				
				methodIL.Emit(OpCodes.Call, conInfo);
				methodIL.Emit(OpCodes.Ret);
				
				methodIL.MarkLabel(aopEnd);
				LocalBuilder local = EmitPreParameters(methodIL, conInfo.GetParameters(), 2);

				//invoke real contructor
				EmitCotorInvoke(methodIL, handlerField, targetField, conInfo, local);

				EmitAfterParameters(methodIL, local, conInfo.GetParameters(), 2);			

				// A constructor returns nothing, so EmitReturnValue with void pops Invoke's
				// result.
				EmitReturnValue(methodIL, typeof(void));
				methodIL.Emit(OpCodes.Ret);
				
				//Create constructor with no AOP
				classConstructor = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, objConstructorParams);
				methodIL = classConstructor.GetILGenerator();
				// Handler-free constructor: the target is this, and the base constructor gets the
				// original arguments from Ldarg 1.
				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldarg_0);	
				methodIL.Emit(OpCodes.Stfld, targetField);
				methodIL.Emit(OpCodes.Ldarg_0);
				EmitPushArgs(methodIL, numOfParam, 1);
				methodIL.Emit(OpCodes.Call, conInfo);
				methodIL.Emit(OpCodes.Ret);
			}
		}
		
		/// <summary>
		/// Implements IAopHandler and IAopTarget as plain accessors over the two fields, so the
		/// handler and target can be read or replaced after construction. Each method is emitted
		/// only if the interface declares it, and is matched to the interface slot by name and
		/// signature. FamANDAssem | Family equals Public (2 | 4 = 6).
		/// </summary>
		private void GenerateHandle(FieldBuilder handlerField, FieldBuilder targetField, TypeBuilder typeBuilder)
		{
			//Add IAopHandler
			Type localIntf = typeof(IAopHandler);
			typeBuilder.AddInterfaceImplementation(localIntf);

			//Add MethodBuilder
			MethodInfo methodInfo = localIntf.GetMethod("SetAopHandler");
			if (methodInfo != null)
			{
				MethodBuilder methodBuilder = typeBuilder.DefineMethod("SetAopHandler", MethodAttributes.Public | MethodAttributes.Virtual, CallingConventions.Standard, typeof(void), new Type[] {typeof(IAopInvoke)});
				ILGenerator methodIL = methodBuilder.GetILGenerator();

				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldarg_1);
				methodIL.Emit(OpCodes.Stfld, handlerField); 
				
				methodIL.Emit(OpCodes.Ret);
			}

			methodInfo = localIntf.GetMethod("GetAopHandler");
			if (methodInfo != null)
			{
				MethodBuilder methodBuilder = typeBuilder.DefineMethod("GetAopHandler", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual, CallingConventions.Standard, typeof(IAopInvoke), new Type[0]);
				ILGenerator methodIL = methodBuilder.GetILGenerator();

				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldfld, handlerField); 
				
				methodIL.Emit(OpCodes.Ret);
			}

			localIntf = typeof(IAopTarget);
			typeBuilder.AddInterfaceImplementation(localIntf);

			//Add MethodBuilder
			methodInfo = localIntf.GetMethod("SetAopTarget");
			if (methodInfo != null)
			{
				MethodBuilder methodBuilder = typeBuilder.DefineMethod("SetAopTarget", MethodAttributes.Public | MethodAttributes.Virtual, CallingConventions.Standard, typeof(void), new Type[] {typeof(object)});
				ILGenerator methodIL = methodBuilder.GetILGenerator();
				
				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldarg_1);
				methodIL.Emit(OpCodes.Stfld, targetField); 

				methodIL.Emit(OpCodes.Ret);
			}
		    
			methodInfo = localIntf.GetMethod("GetAopTarget");
			if (methodInfo != null)
			{
				MethodBuilder methodBuilder = typeBuilder.DefineMethod("GetAopTarget", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual, CallingConventions.Standard, typeof(object), new Type[]{});
				ILGenerator methodIL = methodBuilder.GetILGenerator();
				
				methodIL.Emit(OpCodes.Ldarg_0);
				methodIL.Emit(OpCodes.Ldfld, targetField); 
				
				methodIL.Emit(OpCodes.Ret);
			}
		}
		
		/// <summary>
		/// For a sealed wrapper, implements each method of interfaceType as a method named
		/// Interface.Method that forwards to the wrapped object or to the handler. It then recurses
		/// into the interfaces that interfaceType extends. A method for which
		/// MetaDataFactory.CheckMethod returns true gets no implementation here.
		/// </summary>
		private void GenerateSealClassInterface(Type objType, Type interfaceType, FieldBuilder handlerField, FieldBuilder targetField, TypeBuilder typeBuilder)
		{
			typeBuilder.AddInterfaceImplementation(interfaceType);

			MethodInfo[] interfaceMethod = interfaceType.GetMethods();
			foreach (MethodInfo methodInfo in interfaceMethod)
			{
				ParameterInfo[] parameterInfos = methodInfo.GetParameters();
				
				Type[] methodParams;
				GetParameterTypes(parameterInfos, out methodParams);
				
				// The wrapped class's method is looked up by the interface method's name and
				// parameter types; a method the class implements explicitly is not public, so the
				// interface method itself is called then.
				MethodInfo objMethodInfo = objType.GetMethod(methodInfo.Name, methodParams) ?? methodInfo;
				if (!MetaDataFactory.CheckMethod(objMethodInfo))
				{
					MetaDataFactory.Add(objMethodInfo);
					// The handler is given the wrapped method's own name, because a wrapper has no
					// separate base-calling method.
					MethodBuilder methodBuilder = typeBuilder.DefineMethod(interfaceType.Name + "." + methodInfo.Name, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual , CallingConventions.Standard, methodInfo.ReturnType, methodParams);
					EmitInvokeMethod(methodBuilder, objMethodInfo, handlerField, targetField, objMethodInfo.Name);
					// DefineMethodOverride binds the generated method to the interface slot
					// regardless of its name.
					typeBuilder.DefineMethodOverride(methodBuilder, methodInfo);
				}
			}

			Type[] interfaces = interfaceType.GetInterfaces(); 
			foreach (Type intfType in interfaces)
			{	
				GenerateSealClassInterface(objType, intfType, handlerField, targetField, typeBuilder);
			}
		}
		
		/// <summary>
		/// For a derived proxy, adds an implementation for each interface method whose class method
		/// CheckMethod does not report. Two methods are emitted. One is public, named by the class
		/// method's hash code, and calls the class method non-virtually. The other is a private
		/// explicit implementation that routes through the handler.
		/// </summary>
		private void GenerateInterface(Type objType, Type interfaceType, FieldBuilder handlerField, FieldBuilder targetField, TypeBuilder typeBuilder)
		{
			typeBuilder.AddInterfaceImplementation(interfaceType);

			MethodInfo[] interfaceMethod = interfaceType.GetMethods();
			foreach (MethodInfo methodInfo in interfaceMethod)
			{
				ParameterInfo[] parameterInfos = methodInfo.GetParameters();
				
				Type[] methodParams;
				GetParameterTypes(parameterInfos, out methodParams);
				
				// Finds the public class method with the same name and parameter types as the
				// interface method.
				MethodInfo objMethodInfo = objType.GetMethod(methodInfo.Name, methodParams);
				if (!MetaDataFactory.CheckMethod(objMethodInfo))
				{
					MetaDataFactory.Add(objMethodInfo);
					MethodBuilder methodBuilder = typeBuilder.DefineMethod(objMethodInfo.GetHashCode().ToString(), MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.HideBySig, CallingConventions.Standard, methodInfo.ReturnType, methodParams);
					EmitRealMethod(methodBuilder, objMethodInfo);
					
					// Private with NewSlot, so it only fills the interface slot and neither
					// overrides nor hides a class member of the same name.
					methodBuilder = typeBuilder.DefineMethod(interfaceType.Name + "." + methodInfo.Name, MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot, CallingConventions.Standard, methodInfo.ReturnType, methodParams);
					EmitInvokeMethod(methodBuilder, objMethodInfo, handlerField, targetField);
					typeBuilder.DefineMethodOverride(methodBuilder, methodInfo);
				}
			}

			Type[] interfaces = interfaceType.GetInterfaces(); 

			foreach (Type intfType in interfaces)
			{	
				GenerateInterface(objType, intfType, handlerField, targetField, typeBuilder);
			}
		}

		/// <summary>
		/// Overrides each public instance method of the given type that is virtual or abstract and
		/// not final. Interface methods implemented without the virtual keyword are compiled as
		/// virtual and final, so they are skipped here and handled by GenerateInterface.
		/// </summary>
		private void GenerateMethod(Type interfaceType, FieldBuilder handlerField, FieldBuilder targetField, TypeBuilder typeBuilder)
		{
			MethodInfo[] methodInfos = interfaceType.GetMethods(BindingFlags.Public | BindingFlags.Instance);
			
			if (methodInfos != null)
			{
				for (int i =0;i<methodInfos.Length; i++)
				{
					MethodInfo methodInfo = methodInfos[i];
				
					if (methodInfo.IsVirtual || methodInfo.IsAbstract)
					{
						if (methodInfo.IsFinal) /* method is defined with attribute "sealed', can't be override */
						{
							continue;
						}
						else
						{
							EmitMethod(methodInfo, handlerField, targetField, typeBuilder);
						}
					}
				}
			}
		}

		/// <summary>
		/// Emits two methods for one overridable method. One, named by the method's hash code,
		/// calls the base implementation directly; the other has the original name and signature.
		/// Family | FamANDAssem equals Public, and Virtual without NewSlot makes the second method
		/// override the base one, so calls made through the base type reach the handler logic.
		/// </summary>
		private MethodBuilder EmitMethod(MethodInfo methodInfo, FieldBuilder handlerField, FieldBuilder targetField, TypeBuilder typeBuilder)
		{    
			MetaDataFactory.Add(methodInfo);

		    //Define Method
		    Type[] paramTypes;
			GetParameterTypes(methodInfo.GetParameters(), out paramTypes);
  
		    MethodBuilder methodBuilder = typeBuilder.DefineMethod(methodInfo.GetHashCode().ToString(), MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.Virtual | MethodAttributes.HideBySig, CallingConventions.Standard, methodInfo.ReturnType, paramTypes);
		    EmitRealMethod(methodBuilder, methodInfo);
		    
		    methodBuilder = typeBuilder.DefineMethod(methodInfo.Name, MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.Virtual , CallingConventions.Standard, methodInfo.ReturnType, paramTypes);
		    EmitInvokeMethod(methodBuilder, methodInfo, handlerField, targetField);
		    return methodBuilder;
		}

		/// <summary>
		/// Body of the base-calling method: pushes this and every argument, then makes a
		/// non-virtual Call so the base implementation runs instead of the override, which would
		/// otherwise call back into the proxy.
		/// </summary>
		private void EmitRealMethod(MethodBuilder methodBuilder, MethodInfo methodInfo)
		{
		    int numOfParam = methodInfo.GetParameters().Length;
		    ILGenerator methodIL = methodBuilder.GetILGenerator();

		    methodIL.Emit(OpCodes.Ldarg_0);
	
		    EmitPushArgs(methodIL, numOfParam, 1);

		    methodIL.Emit(OpCodes.Call, methodInfo);
		    methodIL.Emit(OpCodes.Ret);
		}

		private void EmitInvokeMethod(MethodBuilder methodBuilder, MethodInfo methodInfo, FieldBuilder handlerField, FieldBuilder targetField)
		{
			// By default the handler is given the hash-code name of the base-calling method
			// emitted by EmitMethod or GenerateInterface.
			EmitInvokeMethod(methodBuilder, methodInfo, handlerField, targetField, methodInfo.GetHashCode().ToString());
		}

		/// <summary>
		/// Emits the proxy body shared by every intercepted method. With a non-null handler it
		/// boxes the arguments into an object[] and calls handler.Invoke(target, name, method,
		/// args). The method argument is fetched at run time by hash code from
		/// MetaDataFactory.GetMethod. Afterwards it copies ref values back and converts Invoke's
		/// object result to the declared return type.
		/// </summary>
		private void EmitInvokeMethod(MethodBuilder methodBuilder, MethodInfo methodInfo, FieldBuilder handlerField, FieldBuilder targetField, string invokedMethodName)
		{
			//Emit method IL
			ILGenerator methodIL;
		    ParameterInfo[] methodParams = methodInfo.GetParameters();  
		    Type[] methodParameters;
			int numOfParam = GetParameterTypes(methodParams, out methodParameters);

		    methodIL = methodBuilder.GetILGenerator();
		    Label aopEnd = methodIL.DefineLabel();

		    methodIL.Emit(OpCodes.Ldarg_0);
		    methodIL.Emit(OpCodes.Ldfld, handlerField);
		    // A null handler calls the real method directly on the target (the proxy itself for a
		    // subclass proxy, the wrapped object for a sealed class), bypassing interception.
		    methodIL.Emit(OpCodes.Brtrue_S, aopEnd);
		    
		    //invoke real method if handler is not exit
		    methodIL.Emit(OpCodes.Ldarg_0);
		    methodIL.Emit(OpCodes.Ldfld, targetField);
		    // The target is held as object, so it is cast to the method's declaring type before
		    // the call.
		    methodIL.Emit(OpCodes.Castclass, methodInfo.DeclaringType);
		    if (numOfParam>0)
		    {		
		    	for (int i=0; i<numOfParam; i++)
			    {
			    	methodIL.Emit(OpCodes.Ldarg, i+1);
			    }
		    }
			// An abstract method has no body to call directly, so it needs Callvirt; other methods
			// use Call to reach exactly the named implementation.
			methodIL.Emit(methodInfo.IsAbstract ? OpCodes.Callvirt : OpCodes.Call, methodInfo);
		    methodIL.Emit(OpCodes.Ret);

		    //Invoke method on interception
		    methodIL.MarkLabel(aopEnd);
			LocalBuilder local = EmitPreParameters(methodIL, methodParams);

		    methodIL.Emit(OpCodes.Ldarg_0);
		    methodIL.Emit(OpCodes.Ldfld, handlerField);
		    methodIL.Emit(OpCodes.Ldarg_0);
		    methodIL.Emit(OpCodes.Ldfld, targetField);
		    methodIL.Emit(OpCodes.Ldstr, invokedMethodName);
		    // The hash code is baked in as a constant at build time; it belongs to the same
		    // MethodInfo that EmitMethod or the interface builders passed to MetaDataFactory.Add.
		    methodIL.Emit(OpCodes.Ldc_I4, methodInfo.GetHashCode());	
		    methodIL.Emit(OpCodes.Call, typeof(MetaDataFactory).GetMethod("GetMethod", new Type[] {typeof(int)}));
			methodIL.Emit(OpCodes.Ldloc, local);
			methodIL.Emit(OpCodes.Callvirt, typeof(IAopInvoke).GetMethod("Invoke"));

			EmitAfterParameters(methodIL, local, methodParams);
			EmitReturnValue(methodIL, methodInfo.ReturnType);
			methodIL.Emit(OpCodes.Ret);
		}

		/// <summary>
		/// Stores constructor argument 1, the handler, into handlerField; each handler-taking
		/// constructor does this first so the null check after it reads the new value.
		/// </summary>
		private void EmitHadlerValue(ILGenerator methodIL, FieldBuilder handlerField)
		{
			methodIL.Emit(OpCodes.Ldarg_0);
			methodIL.Emit(OpCodes.Ldarg_1);
			methodIL.Emit(OpCodes.Stfld, handlerField); 
		}
				
		/// <summary>
		/// Pushes numOfParam arguments starting at index; e.g. numOfParam 2 with index 2 emits
		/// Ldarg 2 and Ldarg 3.
		/// </summary>
		private void EmitPushArgs(ILGenerator methodIL, int numOfParam, int index)
		{
			if (numOfParam>0)
		    {		
		    	for (int i=0; i<numOfParam; i++)
			    {
			    	methodIL.Emit(OpCodes.Ldarg, i+index);
			    }
		    }
		}
		
		/// <summary>
		/// Pushes the handler, the target, a null name, the constructor fetched by hash code from
		/// MetaDataFactory.GetCtor, and the argument array, then calls IAopInvoke.Invoke. Its
		/// result is left on the stack for the caller to store or pop.
		/// </summary>
		private void EmitCotorInvoke(ILGenerator methodIL, FieldBuilder handlerField, FieldBuilder targetField, ConstructorInfo superConstructor, LocalBuilder local)
		{
			methodIL.Emit(OpCodes.Ldarg_0);
			methodIL.Emit(OpCodes.Ldfld, handlerField);
			methodIL.Emit(OpCodes.Ldarg_0);
			methodIL.Emit(OpCodes.Ldfld, targetField);
			methodIL.Emit(OpCodes.Ldnull);
			methodIL.Emit(OpCodes.Ldc_I4, superConstructor.GetHashCode());	
			methodIL.Emit(OpCodes.Call, typeof(MetaDataFactory).GetMethod("GetCtor", new Type[] {typeof(int)}));
			methodIL.Emit(OpCodes.Ldloc, local);
			methodIL.Emit(OpCodes.Callvirt, typeof(IAopInvoke).GetMethod("Invoke"));
		}

		private LocalBuilder EmitPreParameters(ILGenerator methodIL, ParameterInfo[] methodParams)
		{
			return EmitPreParameters(methodIL, methodParams, 1);
		}
		
		/// <summary>
		/// Emits code that creates an object[] with one slot per parameter and fills it from the
		/// arguments starting at Ldarg index. Value types are boxed and ref parameters are
		/// dereferenced, so the array holds values, not addresses. Example: for (int x, ref double
		/// y) with index 1, slot 0 gets box(x) and slot 1 gets the boxed double read through y with
		/// Ldind_R8.
		/// </summary>
		private LocalBuilder EmitPreParameters(ILGenerator methodIL, ParameterInfo[] methodParams, int index)
		{
			Type[] methodParameters;
			int numOfParam = GetParameterTypes(methodParams, out methodParameters);
			
			LocalBuilder local = methodIL.DeclareLocal(typeof(object[]));
		    methodIL.Emit(OpCodes.Ldc_I4, numOfParam);
		    methodIL.Emit(OpCodes.Newarr, typeof(object));
		    methodIL.Emit(OpCodes.Stloc, local);

		    for (int i=0; i<numOfParam ; i++)
			{ 
			    // Ldloc_0 relies on the array being local 0; the only DeclareLocal in this class
			    // is the one above, and each generated method calls this once.
			    methodIL.Emit(OpCodes.Ldloc_0);
			    methodIL.Emit(OpCodes.Ldc_I4, i);
			    methodIL.Emit(OpCodes.Ldarg, i+index);
			    
			    // For a by-ref type such as Int32&, HasElementType is true and the element type
			    // Int32 is used.
			    Type paramType = methodParameters[i].HasElementType ? methodParameters[i].GetElementType() : methodParameters[i];
			    if (methodParameters[i].IsByRef)
			    {
				    if (paramType.IsValueType)
				    {
				    	if (paramType.IsPrimitive)
				    	{
					    	// A primitive missing from the load table would get no load opcode, so
					    	// the address itself would be boxed.
					    	if (opCodeTypeMapper.ContainsKey(paramType))
					    	{
					    		methodIL.Emit((OpCode)opCodeTypeMapper[paramType]);
					    	}
				    	}
				    	else
				    	{
				    		methodIL.Emit(OpCodes.Ldobj, paramType);
				    	}

			    		methodIL.Emit(OpCodes.Box, paramType);
				    }
				    else
				    {
				    	// Ref parameter of a reference type: load the object reference stored at
				    	// the address.
				    	methodIL.Emit(OpCodes.Ldind_Ref);
				    }
			    }
			    else
			    {
			    	if (paramType.IsValueType)
			    	{
			    		// A by-value struct or primitive must be boxed to fit in an object[] slot.
			    		methodIL.Emit(OpCodes.Box, paramType);
			    	}
			    }
			    methodIL.Emit(OpCodes.Stelem_Ref);
			}
			
			return local;
		}

		private void EmitAfterParameters(ILGenerator methodIL, LocalBuilder local, ParameterInfo[] methodParams)
		{
			EmitAfterParameters(methodIL, local, methodParams, 1);
		}

		/// <summary>
		/// Emits the reverse of EmitPreParameters for by-ref parameters only: each array slot,
		/// possibly replaced by the handler, is unboxed and written back through the argument's
		/// address. Example: for ref int at position 1 with index 1, it emits Ldarg 2, loads slot
		/// 1, Unbox, Ldind_I4, Stind_I4.
		/// </summary>
		private void EmitAfterParameters(ILGenerator methodIL, LocalBuilder local, ParameterInfo[] methodParams, int index)
		{
			Type[] methodParameters;
			int numOfParam = GetParameterTypes(methodParams, out methodParameters);
			
			//reset "ref" parameter
			for (int i=0; i<numOfParam; i++)
			{
				if (methodParams[i].ParameterType.IsByRef)
				{
				    methodIL.Emit(OpCodes.Ldarg, i+index);
				    methodIL.Emit(OpCodes.Ldloc, local);
				    methodIL.Emit(OpCodes.Ldc_I4, i);
					methodIL.Emit(OpCodes.Ldelem_Ref);

					Type paramType = methodParameters[i].HasElementType ? methodParameters[i].GetElementType() : methodParameters[i];
					if (paramType.IsValueType)
					{
						methodIL.Emit(OpCodes.Unbox, paramType);	
					
						if (opCodeTypeMapper.ContainsKey(paramType))
						{
							methodIL.Emit((OpCode)opCodeTypeMapper[paramType]);
						}
						else
						{
							methodIL.Emit(OpCodes.Ldobj, paramType);	
						}
						
						if (opCodeTypeSD.ContainsKey(paramType))
						{
							methodIL.Emit((OpCode)opCodeTypeSD[paramType]);
						}
						else
						{
							methodIL.Emit(OpCodes.Stobj, paramType);
						}
					}
					else
					{
						// A reference value is cast back to the parameter's element type before
						// being stored through the address.
						methodIL.Emit(OpCodes.Castclass, paramType);
				    	methodIL.Emit(OpCodes.Stind_Ref);
					}
				    
				}
			}
		}
		
		/// <summary>
		/// Turns Invoke's object result on the stack into the method's return value. Void pops it.
		/// A value type is unboxed to an address and then loaded: Ldind_I4 for enums, Ldobj for
		/// other structs, the table opcode for primitives. A reference type is left as the object.
		/// </summary>
		private void EmitReturnValue(ILGenerator methodIL, Type returnType)
		{
			if (returnType.Equals(typeof(void)))
			{
				methodIL.Emit(OpCodes.Pop);
			}
			else
			{
				if(returnType.IsValueType)
				{
					methodIL.Emit(OpCodes.Unbox, returnType);
					if (returnType.IsEnum)//return enum
					{
						methodIL.Emit(OpCodes.Ldind_I4);
					}
					else if(!returnType.IsPrimitive)
					{
						methodIL.Emit(OpCodes.Ldobj, returnType);
					}
					else
					{
						// All 14 primitive types are in opCodeTypeMapper, so this lookup finds an
						// opcode for any primitive.
						methodIL.Emit((OpCode)opCodeTypeMapper[returnType]);
					}
				}
			}
		}

		/// <summary>
		/// Copies each parameter's type into methodParameters, keeping by-ref types such as
		/// Int32&amp;, and returns the count.
		/// </summary>
		private int GetParameterTypes(ParameterInfo[] methodParams, out Type[] methodParameters)
		{
		    int numOfParam = methodParams.Length;
		    methodParameters = new Type[numOfParam];
		    for (int i=0;i<numOfParam; i++)
		    {
		    	methodParameters[i] = methodParams[i].ParameterType;
		    }
		    return numOfParam;
		}
}
}
