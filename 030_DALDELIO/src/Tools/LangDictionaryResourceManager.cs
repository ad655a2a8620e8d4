using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace DALDELIO.Tools
{
	/// <summary>
	/// A resource manager over in-memory string tables, one per language; a key missing in the
	/// current language is looked up in the neutral table. GetString returns null for a key no
	/// table holds.
	/// </summary>
	public class LangDictionaryResourceManager : ResourceManager
	{
		private readonly Dictionary<string, Dictionary<string, string>> m_tables =
			new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
		private CultureInfo m_culture = CultureInfo.CurrentUICulture;

		public LangDictionaryResourceManager(string baseName)
		{
			BaseNameField = baseName;
		}

		public void SetCulture(CultureInfo culture)
		{
			m_culture = culture ?? CultureInfo.InvariantCulture;
		}

		/// <summary>
		/// Adds a string; lang is a two-letter language name, or "" for the neutral table.
		/// </summary>
		public void AddString(string lang, string key, string text)
		{
			Dictionary<string, string> table;
			if (!m_tables.TryGetValue(lang, out table))
				m_tables[lang] = table = new Dictionary<string, string>();
			table[key] = text;
		}

		public override string GetString(string name)
		{
			return GetString(name, m_culture);
		}

		public override string GetString(string name, CultureInfo culture)
		{
			string lang = (culture ?? m_culture).TwoLetterISOLanguageName;
			foreach (string l in new string[] { lang, "" })
			{
				Dictionary<string, string> table;
				string text;
				if (m_tables.TryGetValue(l, out table) && table.TryGetValue(name, out text))
					return text;
			}
			return null;
		}
	}
}
