/*
 * Records whether each aspect type is crosscut and turns a list of aspect types into new aspect
 * instances. A crosscut type is created through AopXmlFactory, so the aspect is itself a proxy
 * whose methods get aspects from configuration. Any other type is created directly with its
 * parameterless constructor.
 */
using System;
using NAop;
using System.Collections;

namespace NAop.AopConfiguration
{
	public class AspectTypePool
	{
		static Hashtable AspectTypes= new Hashtable();

		public static void AddAspectType(Type type,bool crosscuted)
		{
			// Only the first flag recorded for a type counts. A later entry with a different flag
			// is ignored.
			if(!AspectTypes.ContainsKey(type))
			{
				lock(AspectTypes.SyncRoot)
				{
					if(!AspectTypes.ContainsKey(type))
						AspectTypes.Add(type,crosscuted);
				}
			}
		}

		public static AopAspectCollection GetAspects(ArrayList types)
		{
			AopAspectCollection aspects = new AopAspectCollection();
			foreach(Type type in types)
			{
				if((bool)AspectTypes[type])
				{
					aspects.Add((IAspect)AopXmlFactory.Create(type));
				}
				else
				{
                    aspects.Add((IAspect)Activator.CreateInstance(type));
				}
			}
			return aspects;
		}

    }
}
