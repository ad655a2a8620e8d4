/*
 * Maps a Type to a short C#-style name. The innermost element type is looked up in a table of
 * keyword aliases, falling back to its CLR name, and one "[]" is appended per array level. For
 * example, Int32[][] gives "int[][]" and DateTime[] gives "DateTime[]".
 */
using System;
using System.Collections;

namespace DALDELIO.Reflection {
	/**
	<summary>Typename class.</summary>
	*/
	public class Typename {
		/**
		<summary>Name.</summary>
		<param name="type"></param>
		<returns>string.</returns>
		*/
		public static string Name(Type type) {
			Type elementType = ReflectionUtil.GetUnderlyingType(type);
			// Hashtable returns null for a missing key, which triggers the fallback to the CLR
			// name.
			string name = (string) m_assoc[elementType];
			if (name == null) {
				name = elementType.Name;
			}
			while (type.IsArray && type != typeof(Array)) {
				type = type.GetElementType();
				name += "[]";
			}
			return name;
		}
		private Typename() {}
		
		private static Hashtable m_assoc;
		
		/// <summary>
		/// Filled once before first use. Types not listed, such as decimal or uint, keep their CLR
		/// names.
		/// </summary>
		static Typename() {
			m_assoc = new Hashtable();
			m_assoc.Add( typeof(bool), "bool" );
			m_assoc.Add( typeof(byte), "byte" );
			m_assoc.Add( typeof(char), "char" );
			m_assoc.Add( typeof(double), "double" );
			m_assoc.Add( typeof(short), "short" );
			m_assoc.Add( typeof(int), "int" );
			m_assoc.Add( typeof(long), "long" );
			m_assoc.Add( typeof(object), "object" );
			m_assoc.Add( typeof(float), "float" );
			m_assoc.Add( typeof(string), "string" );
			m_assoc.Add( typeof(void), "void" );
		}
	}
}
