using System;

namespace DALDELIO.Reflection {
	/** <summary>Attribute class to allow the VersionId to be embedded in a class or method.</summary> */
	[System.AttributeUsage(AttributeTargets.All, Inherited=true, AllowMultiple=true)]
	[Serializable]
	public class VersionIdAttribute : Attribute {	
		/** <summary>VersionId of a class or method.</summary> */		
		public string VersionId {
			get;
			set;
		}
		/** <summary>Description of the VersionId.</summary> */		
		public string Description {
			get;
			set;
		}
		/**
		<summary>Default constructor.</summary>
		<param name="id">user define VersionId.</param>
		*/
		public VersionIdAttribute(string id) : this(id, "") {}
		/**
		<summary>Default constructor.</summary>
		<param name="id">user define VersionId.</param>
		<param name="descr">description of user define VersionId.</param>
		*/
		public VersionIdAttribute(string id, string descr) {
			VersionId = id;
			Description = descr;
		}
	}
}
