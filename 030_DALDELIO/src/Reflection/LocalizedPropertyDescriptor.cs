/*
 * Wraps an existing PropertyDescriptor so that consumers such as a property grid see localized
 * text. DisplayName, Description and Category are looked up through Localizer under keys built
 * from the property name. Every value operation and type query is forwarded unchanged to the
 * wrapped descriptor. When no localized text is found, each of the three falls back to what the
 * wrapped descriptor or a DisplayNameAttribute supplies.
 */
using System;
using System.Reflection;
using System.ComponentModel;

using static DALDELIO.Shared;

namespace DALDELIO.Reflection {
	/**
	<summary>LocalizedPropertyDescriptor class.</summary>
	*/
	public class LocalizedPropertyDescriptor : PropertyDescriptor {
		/** PropertyDescriptor. */
		private PropertyDescriptor m_descr;

		/**
		<summary>Constructor.</summary>
		<param name="descr">PropertyDescriptor.</param>
		*/
		public LocalizedPropertyDescriptor(PropertyDescriptor descr) : base (descr) {
			// Kept so the forwarding members reach the wrapped descriptor's own behaviour and not
			// only the metadata copied into the base.
			m_descr = descr;
		}

		/**
		<summary>Property DisplayName.</summary>
		<returns>string.</returns>
		*/
		public override string DisplayName {
			get {
				// The descriptor's own name is the last fallback. The first DisplayNameAttribute
				// found replaces it. Only then is the localized "Name" entry tried, so a
				// translation wins over both.
				string val = m_descr.DisplayName;
				foreach (Attribute att in m_descr.Attributes) {
					DisplayNameAttribute disp = att as DisplayNameAttribute;
					if (disp != null) {
						val = disp.DisplayName;
						break;
					}
				}
				return GetMsg("Name", val);
			}
		}
		
		/**
		<summary>Property Description.</summary>
		<returns>string.</returns>
		*/
		public override string Description {
			get {
				return GetMsg("Description", base.Description);
			}
		}

		/**
		<summary>Property Category.</summary>
		<returns>string.</returns>
		*/
		public override string Category {
			get {
				return GetMsg("Category", base.Category);
			}
		}

		/**
		<summary>Can reset value.</summary>
		<param name="component">object.</param>
		<returns>bool.</returns>
		*/
		public override bool CanResetValue(object component) {
			return m_descr.CanResetValue(component);
		}

		/**
		<summary>Property ComponentType.</summary>
		<returns>Type.</returns>
		*/
		public override Type ComponentType {
			get {
				return m_descr.ComponentType;
			}
		}

		/**
		<summary>Gets value.</summary>
		<param name="component">object.</param>
		<returns>object.</returns>
		*/
		public override object GetValue(object component) {
			return m_descr.GetValue(component);
		}

		/**
		<summary>Property IsReadOnly.</summary>
		<returns>bool.</returns>
		*/
		public override bool IsReadOnly {
			get {
				return m_descr.IsReadOnly;
			}
		}

		/**
		<summary>Property PropertyType.</summary>
		<returns>Type.</returns>
		*/
		public override Type PropertyType {
			get {
				return m_descr.PropertyType;
			}
		}

		/**
		<summary>Reset value.</summary>
		<param name="component">object.</param>
		*/
		public override void ResetValue(object component){
			m_descr.ResetValue(component);
		}

		/**
		<summary>Sets the value.</summary>
		<param name="component">object.</param>
		<param name="value">object.</param>
		*/
		public override void SetValue(object component, object value){
			m_descr.SetValue(component, value);

		}

		/**
		<summary>Should serailize the value.</summary>
		<param name="component">object.</param>
		<returns>bool.</returns>
		*/
		public override bool ShouldSerializeValue(object component){
			return m_descr.ShouldSerializeValue(component);
		}

		private string GetMsg(string suffix) {
			return GetMsg(suffix, "");
		}
		private string GetMsg(string suffix, string dflt) {
			// Lookup is scoped by the component type's full name, e.g. namespace A.B with class C
			// gives "A.B.C". That name is registered together with the assembly declaring the
			// type, and this happens on every call.
			string ns = m_descr.ComponentType.Namespace + "." + m_descr.ComponentType.Name;
			Localizer.AddResourceManager(ns, m_descr.ComponentType.Assembly);
			try {
				// The key searched is "<property name>.<suffix>", e.g. "Width.Description". A null
				// or empty result means no entry, and the default is returned. Any exception
				// during lookup also yields the default.
				string key = Localizer.FindString(m_descr.Name + "." + suffix);
				if (!String.IsNullOrEmpty(key)) {
	 				return Localizer.GetText(key);
				}
			}
			catch (Exception) {}
			return dflt;
		}

	}
}
