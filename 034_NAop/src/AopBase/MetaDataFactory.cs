/*
 * Keeps process-wide caches of reflection metadata in static Hashtables: one keyed by method name,
 * and two keyed by the hash code of a MethodInfo or ConstructorInfo. Each add checks for the key,
 * takes the table's SyncRoot lock and checks again. The first entry stored under a key is kept and
 * later ones are ignored. Reads take no lock.
 */
using System.Collections;
using System.Reflection;

namespace NAop.AopBase
{
	public class MetaDataFactory
	{
		public static void AddTargetMethods(MethodInfo method)
		{
			if(method != null && !methodsMap.ContainsKey(method.Name))
			{
				lock(methodsMap.SyncRoot)
				{
					if(!methodsMap.ContainsKey(method.Name))
						methodsMap.Add(method.Name, method);
				}
			}
		}

		public static MethodInfo GetTargetMethod(string methodName)
		{
			// The Hashtable indexer yields null for a missing key, so an unknown name returns
			// null.
			return (MethodInfo)methodsMap[methodName];
		}

		private MetaDataFactory()
		{}

		//添加方法
		public static void Add(MethodInfo method)
		{
			// Entries are keyed by GetHashCode, so two methods whose hash codes are equal share
			// one slot and only the first is kept.
			if(method!=null&&!typeMap.ContainsKey(method.GetHashCode()))
			{
				lock(typeMap.SyncRoot)
				{
					if(!typeMap.ContainsKey(method.GetHashCode()))
						typeMap.Add(method.GetHashCode(),method);
				}
			}
		}

		//添加构造函数
		public static void Add(ConstructorInfo ctor)
		{
			if(ctor != null && !typeCtorMap.ContainsKey(ctor.GetHashCode()))
			{
				lock(typeCtorMap.SyncRoot)
				{
					if(!typeCtorMap.ContainsKey(ctor.GetHashCode()))
						typeCtorMap.Add(ctor.GetHashCode(),ctor);
				}
			}
		}

		//检查是否存在方法
		public static bool CheckMethod(MethodInfo method)
		{
			return typeMap.ContainsKey(method.GetHashCode());
		}

		//获取方法
		public static MethodInfo GetMethod(int methodHashCode)
		{
			// As with the other lookups, an unknown hash code gives null.
			return (MethodInfo)typeMap[methodHashCode];
		}

		//获取构造函数
		public static ConstructorInfo GetCtor(int cotrHashCode)
		{
			return (ConstructorInfo)typeCtorMap[cotrHashCode];
		}

		private static Hashtable typeMap = new Hashtable();
		private static Hashtable typeCtorMap = new Hashtable();
		private static Hashtable methodsMap = new Hashtable();

	}
}
