using System;

namespace DALDELIO.Reflection {
	/** <summary>Attribute class to allow the author name to be embedded in an assembly.</summary> */
	[System.AttributeUsage(System.AttributeTargets.All)]
	[Serializable]
	public class AssemblyAuthorNameAttribute : Attribute {
		/** <summary>Author of an assembly.</summary> */
		public string Author {
			get;
			set;
		}
		/**
		<summary>Default constructor.</summary>
		<param name="name">The author's name.</param>
		*/
		public AssemblyAuthorNameAttribute(string name) {
			// Stores the name as given, with no check; null and empty names are kept as they are.
			Author = name;
		}
	}
}
