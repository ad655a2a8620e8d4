using System;

namespace DALDELIO.Reflection {
	/** <summary>Attribute class to allow to specify the display name of a class member.</summary> */
	[AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
	public class DisplayNameAttribute : Attribute {
		/** <summary>DisplayName of a property.</summary> */
		public string DisplayName {
			get;
			set;
		}
		/**
		<summary>Constructor.</summary>
		<param name="name">The DisplayName name.</param>
		*/
		public DisplayNameAttribute(string name) {
			// Stores the name as given; LocalizedPropertyDescriptor reads it in place of the
			// default display name.
			DisplayName = name;
		}
	}
}
