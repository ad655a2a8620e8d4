namespace DALDELIO.Xml {
	using System;
	using System.Xml.Serialization;
	using System.Collections;
    using System.Collections.Generic;

	/// <summary>
	/// Provides a collection class that can be serialized to XML.
	/// </summary>
    /// <typeparam name="T">Type of the collection items.</typeparam>
	public class XmlSerializableCollection<T> : System.Collections.ICollection {
		/// <summary>
		/// Duplicates and default values are allowed.
		/// </summary>
		private List<T> MyItems = new List<T>();

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="item">The item to be added
		/// to the collection</param>
		public void Add(T item) {
			// XmlSerializer calls a public Add to rebuild the items when reading XML.
			MyItems.Add(item);
		}

		/// <summary>
		/// Removes only the first equal item. Nothing happens if the item is absent.
		/// </summary>
		public void Delete(T item) {
			MyItems.Remove(item);
		}

        /// <summary>
        /// XmlSerializer needs this public int indexer to write the items out.
        /// </summary>
        public T this[int i] {
            get { return MyItems[i]; }
        }

        #region ICollection Members

        int ICollection.Count {
            get { return MyItems.Count; }
        }

        bool ICollection.IsSynchronized {
            get { return ((ICollection)MyItems).IsSynchronized; }
        }

        object ICollection.SyncRoot {
            get { return ((ICollection)MyItems).SyncRoot; }
        }

        void ICollection.CopyTo(Array array, int index) {
            ((ICollection)MyItems).CopyTo(array, index);
        }

        public IEnumerator GetEnumerator() {
            return MyItems.GetEnumerator();
        }

        #endregion
    } // XmlSerializableCollection<T>

} // DALDELIO.Xml
