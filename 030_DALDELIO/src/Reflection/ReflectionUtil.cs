/*
 * Reflection helpers that turn types, methods, fields and properties into C#-like signature text,
 * and that derive an assembly's build time. Each GetSignature overload appends space-prefixed
 * fragments in a fixed order: modifiers, then kind or type, then name, then extra parts. It then
 * trims the leading space and passes the result through XmlLib.Normalize. Type names inside come
 * from Typename.Name, which in turn relies on GetUnderlyingType here. BuildDate falls back to the
 * file's last write time when the version numbers give no usable date.
 */
using System;
using System.IO;
using System.Reflection;

using DALDELIO.Xml;

namespace DALDELIO.Reflection {
	/**
	<summary>ReflectionUtil class.</summary>
	*/
	public static class ReflectionUtil {
		/**
		<summary>Build date.</summary>
		<param name="assembly"></param>
		<returns>DateTime.</returns>
		*/
		public static DateTime BuildDate(Assembly assembly) {
			Version version = assembly.GetName().Version;
			DateTime computedDT = DateTime.Now;
			// The build number is counted as days from a fixed base date, and the revision as
			// two-second steps. For example, Build 10 and Revision 100 give the base plus 10 days
			// plus 200 seconds.
			DateTime buildDate = new DateTime(2000, 1, 1);
			buildDate = buildDate.AddDays(version.Build);
			int buildYear = buildDate.Year;
			buildDate = buildDate.AddSeconds(version.Revision * 2);
			// One hour is added when the current moment, not the build moment, falls inside
			// daylight saving time for the build year.
			if (TimeZone.IsDaylightSavingTime(computedDT, TimeZone.CurrentTimeZone.GetDaylightChanges(buildYear)))
				buildDate = buildDate.AddHours(1);
			// Any of these three cases returns the assembly file's timestamp instead: a computed
			// date in the future, a build number below 730, or a zero revision.
			if ((DateTime.Compare(buildDate, computedDT) > 0) || (version.Build < 730) || version.Revision==0)
				return FileTimestamp(assembly);
			return buildDate;
		}
		/**
		<summary>Get Underlying Type.</summary>
		<param name="type"></param>
		<returns>Type.</returns>
		*/
		public static Type GetUnderlyingType(Type type) {
			// Strips every array level, e.g. int[][] gives int. The Array check stops at
			// System.Array itself.
			while (type.IsArray && type != typeof(Array)) {
				type = type.GetElementType();
			}
			return type;
		}
		/**
		<summary>Abbreviate name.</summary>
		<param name="name"></param>
		<param name="search"></param>
		<param name="replace"></param>
		<returns>string.</returns>
		*/
		public static string AbbreviateName(string name, string search, string replace) {
			// Only a prefix followed by a dot is replaced. For example, name "A.B.C" with search
			// "A.B" and replace "X" gives "X.C", while "A.BC" stays unchanged.
			if (name.StartsWith(search + ".")) {
				name = replace + "." + name.Substring(search.Length + 1);
			}
			return XmlLib.Normalize(name);
		}
		/**
		<summary>Get Signature of type.</summary>
		<param name="type"></param>
		<returns>string.</returns>
		*/
		public static string GetSignature(Type type) {
			string info = "";

			// Modifiers
			if (type.IsPublic) {
				info += " public";
			} else if (type.IsNestedPublic) {
				info += " public";
			}	else {
				info += " internal";
			}
			if (type.IsSealed) {
				info += " sealed";
			}
			if (type.IsAbstract) {
				info += " abstract";
			}

			// Type
			if (type.IsInterface) {
				info += " interface";
			} else if (type.IsEnum) {
				info += " enum";
			}	else {
				info += " class";
			}

			// Identifier
			info += " " + type.Name;

			// Parent
			Type baseType = type.BaseType;
			Type[] interfaces = type.GetInterfaces();
			if ((baseType != null)||(interfaces.Length > 0)) {
				bool first = true;
				info += " :";
				if (baseType != null) {
					info += " " + baseType.Name;
					first = false;
				}
				foreach (Type iface in interfaces) {
					if (first) {
						first = false;
					} else {
						info += ",";
					}
					info += " " + iface.Name;
				}
			}
			return XmlLib.Normalize(info.Trim());
		}
		/**
		<summary>Get Signature.</summary>
		<param name="method"></param>
		<returns>string.</returns>
		*/
		public static string GetSignature(MethodBase method) {
			string info = "";

			// Modifiers
			if (method.IsPublic) {
				info += " public";
			} else if (method.IsPrivate) {
				info += " private";
			} else if (method.IsFamily) {
				info += " protected";
			} else if (method.IsFamilyOrAssembly) {
				info += " protected internal";
			} else {
				info += " internal";
			}

			// Commands
			if (method.IsAbstract) {
				info += " abstract";
			}
			if (method.IsFinal) {
				info += " sealed";
			}
			if (method.IsStatic) {
				info += " static";
			}
			if (method.IsVirtual) {
				info += " virtual";
			}
			if ((method.Attributes & MethodAttributes.PinvokeImpl) == MethodAttributes.PinvokeImpl) {
				info += " extern";
			}

			// Return type
			if (method is MethodInfo) {
				MethodInfo temp = method as MethodInfo;
				info += " " + Typename.Name(temp.ReturnType);
			}

			// Method name
			if (method.Name.Equals(".ctor")) {
				info += " " + method.DeclaringType.Name;
			} else {
				info += " " + method.Name;
			}
			info += "(";

			// Parameters
			foreach (ParameterInfo param in method.GetParameters()) {
				if (param.Position > 0) {
					info += ", ";
				}
				// By-reference type names end in "&", which the Substring removes, e.g. "Int32&"
				// becomes "out Int32" or "ref Int32". Out is tested first because out parameters
				// are by-reference too. Parameter types keep their raw CLR names rather than
				// Typename aliases.
				string t = param.ParameterType.Name;
				if (param.IsOut) {
					t = "out " + t.Substring(0,t.Length - 1);
				} else if (param.ParameterType.IsByRef) {
					t = "ref " + t.Substring(0,t.Length - 1);
				}
				info += t + " " + param.Name;
			}
			info += ")";

			return XmlLib.Normalize(info.Trim());
		}
		/**
		<summary>Get Signature of field.</summary>
		<param name="field"></param>
		<returns>string.</returns>
		*/
		public static string GetSignature(FieldInfo field) {
			string info = "";

			// Modifiers
			if (field.IsPublic) {
				info += " public";
			} else if (field.IsPrivate) {
				info += " private";
			} else if (field.IsFamily) {
				info += " protected";
			} else if (field.IsFamilyOrAssembly) {
				info += " protected internal";
			} else {
				info += " internal";
			}

			// Commands
			if (field.IsStatic) {
				info += " static";
			}
			if (field.IsInitOnly) {
				info += " readonly";
			}
			if (field.IsLiteral) {
				info += " const";
			}

			// Type
			info += " " + Typename.Name(field.FieldType);

			// Identifier
			info += " " + field.Name;
			return XmlLib.Normalize(info.Trim());
		}
		/**
		<summary>Get Signature of property.</summary>
		<param name="property"></param>
		<returns>string.</returns>
		*/
		public static string GetSignature(PropertyInfo property) {
			string info = "";

			// Modifiers
			MethodInfo get_method = property.GetGetMethod(true);
			MethodInfo set_method = property.GetSetMethod(true);
			// Accessibility and modifiers are read from the getter when there is one, otherwise
			// from the setter. Non-public accessors are included.
			MethodInfo method = (get_method == null) ? set_method : get_method;
			if (method != null) {
				if (method.IsPublic) {
					info += " public";
				}	else if (method.IsPrivate) {
					info += " private";
				} else if (method.IsFamily) {
					info += " protected";
				} else if (method.IsFamilyOrAssembly) {
					info += " protected internal";
				} else {
					info += " internal";
				}
			}

			// Commands
			if (method != null) {
				if (method.IsAbstract) {
					info += " abstract";
				}
				if (method.IsFinal) {
					info += " sealed";
				}
				if (method.IsStatic) {
					info += " static";
				}
				if (method.IsVirtual) {
					info += " virtual";
				}
				if ((method.Attributes & MethodAttributes.PinvokeImpl) == MethodAttributes.PinvokeImpl) {
					info += " extern";
				}
			}

			// Type
			if ((get_method != null) && (get_method.ReturnType != null)) {
				info += " " + Typename.Name(get_method.ReturnType);
			} else if ((set_method != null) && (set_method.GetParameters().Length > 0)) {
				info += " " + Typename.Name(set_method.GetParameters()[set_method.GetParameters().Length - 1].ParameterType);
			}

			// Identifier
			if (method != null) {
				// Properties named Item or Items that take accessor parameters are shown as
				// indexers. For a setter, the last parameter is the value and is skipped. For
				// example, a string getter taking int i gives "string this[int i]".
				if (property.Name.Equals("Item") || property.Name.Equals("Items")) {
					ParameterInfo[] p = method.GetParameters();
					if (p.Length > 0) {
						info += " this[";
						for (int i = 0; i < p.Length; i++) {
							if ((method == set_method) && (i == p.Length - 1)) {
								break;
							}
							if (i != 0) { 
								info += ", ";
							}
							info += Typename.Name(p[i].ParameterType) + " " + p[i].Name;
						}
						info += "]";
					}	else {
						info += " " + property.Name;
					}
				}	else {
					info += " " + property.Name;
				}	
			}	else {
				info += " " + property.Name;
			}

			// Get and set methods
			info += " {";
			if (get_method != null) {
				if (get_method.IsVirtual) {
					info += " virtual get;";
				}	else {
					info += " get;";
				}
			}
			if (set_method != null) {
				if (set_method.IsVirtual) {
					info += " virtual set;";
				}	else {
					info += " set;";
				}
			}
			info += " }";
			return XmlLib.Normalize(info.Trim());
		}
		private static string GetArrayBrackets(Type type) {
			string info = "";
			while (type.IsArray && type != typeof(Array)) {
				type = type.GetElementType();
				info += "[]";
			}
			return info;
		}
		private static string GetTypeName(Type type) {
			return "";
		}
		private static DateTime FileTimestamp(Assembly assembly) {
			// Any failure reading the file's write time returns DateTime.MaxValue.
			try {
				return System.IO.File.GetLastWriteTime(assembly.Location);
			}	catch (Exception) {
				return DateTime.MaxValue;
			}
		}
	}

	internal partial class NamespaceDoc {}

}
