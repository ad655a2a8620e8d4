/*
 * Keeps an ordered list of IAspect objects, addressed by index, by wrapping CollectionBase's inner
 * list with typed members.
 */
using System;
using System.Collections;
using System.Linq;

namespace NAop
{
    public class AopAspectCollection : System.Collections.CollectionBase
    {

        public IAspect this[int index]
        {
            // The cast throws InvalidCastException if a non-IAspect entry was stored through the
            // untyped IList interface.
            get { return (IAspect)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the zero-based position where the aspect was appended.
        /// </summary>
        public int Add(IAspect aspects) { return (List.Add(aspects)); }
        public void Insert(int index, IAspect aspects) { List.Insert(index, aspects); }
        public void Remove(IAspect aspects) { List.Remove(aspects); }
        public void RemoveAt(int index) { List.RemoveAt(index); }
        public bool Contains(IAspect aspects) { return (List.Contains(aspects)); }
        public void Clear() { List.Clear(); }
    }
}
