using System;

namespace DALDELIO.Reflection {
	/** <summary>Attribute class to allow the url of the product to be embedded in an assembly.</summary> */
	[System.AttributeUsage(System.AttributeTargets.All)]
	[Serializable]
	public class AssemblyProductUrlAttribute:Attribute {
		/** <summary>Url of an assembly's product.</summary> */
		public string ProductUrl {
			get;
			set;
		}
		/**
		<summary>Default constructor.</summary>
		<param name="url">The product's url.</param>
		*/
		public AssemblyProductUrlAttribute(string url) {
			// Stores the url as given, with no check; null and empty values are kept as they are.
			ProductUrl = url;
		}
	}
}
