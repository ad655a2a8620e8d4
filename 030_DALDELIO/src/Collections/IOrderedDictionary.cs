namespace DALDELIO.Collections {
	/// <summary>
	/// Adds positional insert and remove to a keyed dictionary.
	/// </summary>
	public interface IOrderedDictionary {
		/// <summary>
		/// Inserts the key-value pair to the dictionary.
		/// </summary>
		void Insert(int index, object key, object value);

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		void RemoveAt(int index);
	}
}
