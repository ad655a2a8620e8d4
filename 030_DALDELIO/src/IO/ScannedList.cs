/*
 * Lazily enumerates file or directory names from a DirectoryScanner by index, asking for one entry
 * at a time until the scanner returns null; each GetEnumerator call returns a fresh instance, so
 * separate loops start from index 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DALDELIO.IO
{
	public class ScannedList : IEnumerable<string>, IEnumerator<string>
	{
		private DirectoryScanner m_scanner;
		private bool m_dir;
		private int m_read;
		private string m_current;

		public ScannedList(DirectoryScanner scanner, bool dir)
		{
			m_scanner = scanner;
			m_dir = dir;
		}

		IEnumerator<string> IEnumerable<string>.GetEnumerator()
		{
			return new ScannedList(m_scanner, m_dir);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new ScannedList(m_scanner, m_dir);
		}

		string IEnumerator<string>.Current
		{
			get { return m_current; }
		}

		object IEnumerator.Current
		{
			get { return m_current; }
		}

		bool IEnumerator.MoveNext()
		{
			// The read index advances only when an entry was returned.
			if ((m_current = m_scanner.GetFileAt(m_dir, m_read)) != null) m_read++;
			return m_current != null;
		}

		void IEnumerator.Reset()
		{
			m_read = 0;
		}

		void IDisposable.Dispose()
		{
		}
	}
}
