namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using Newtonsoft.Json;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// SortedSet implementation.
    /// </summary>
    /// <typeparam name="T">The type of element in the set.</typeparam>
    [JsonArray]
    [CollectionDataContract(Name = "SortedSet", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class SortedSet<T> : ICollection<T> where T : IComparable<T>
    {
        [DataMember]
        private SortedDictionary<T, T> m_set;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SortedSet()
        {
            m_set = new SortedDictionary<T, T>();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="otherSet">SortedSet to copy.</param>
        public SortedSet(SortedSet<T> otherSet)
        {
            // The copy holds the same item references as the source, not clones of them.
            m_set = new SortedDictionary<T, T>(otherSet.m_set);
        }

        /// <summary>
        /// Constructor with comparer.
        /// </summary>
        /// <param name="comparer">Sorting comparer.</param>
        public SortedSet(IComparer<T> comparer)
        {
            m_set = new SortedDictionary<T, T>(comparer);
        }

        /// <summary>
        /// Constructor with a different sorting criterion.
        /// </summary>
        /// <param name="otherSet">SortedSet to initialized from: contents will be copied into new set.</param>
        /// <param name="comparer">Sorting comparer.</param>
        public SortedSet(SortedSet<T> otherSet, IComparer<T> comparer)
        {
            m_set = new SortedDictionary<T, T>(otherSet.m_set, comparer);
        }

        /// <summary>
        /// Implements IEnumerable interface.
        /// </summary>
        /// <returns>Enumerator for iteration.</returns>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new Enumerator(m_set.Keys.GetEnumerator());
        }

        /// <summary>
        /// Implements IEnumerable interface.
        /// </summary>
        /// <returns>Enumerator for iteration.</returns>
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return new Enumerator(m_set.Keys.GetEnumerator());
        }

        /// <summary>
        /// Count property.
        /// </summary>
        public int Count
        {
            get { return m_set.Count; }
        }

        /// <summary>
        /// IsReadOnly property.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Add an item to the set.
        /// </summary>
        /// <param name="item">Item to add to the set.</param>
        public void Add(T item)
        {
            // Adding an item that is already present throws; use Insert to skip duplicates
            // instead.
            m_set.Add(item, item);
        }

        /// <summary>
        /// Insert an item to the set.
        /// </summary>
        /// <param name="item">Item to insert to the set.</param>
        /// <returns>A boolean value indicates if the item is inserted successfully.</returns>
        public bool Insert(T item)
        {
            var result = !Contains(item);

            if (result)
            {
                Add(item);
            }

            return result;
        }

        /// <summary>
        /// Get an element from the set.
        /// </summary>
        /// <param name="item">Item to be searched.</param>
        /// <returns>Found element or null if not found.</returns>
        public T TryGet(T item)
        {
            T element;

            m_set.TryGetValue(item, out element);

            return element;
        }

        /// <summary>
        /// Clear the set.
        /// </summary>
        public void Clear()
        {
            m_set.Clear();
        }

        /// <summary>
        /// Determine if the set contains a specific item.
        /// </summary>
        /// <param name="item">Item to be searched.</param>
        /// <returns>A boolean value telling if the item is found.</returns>
        public bool Contains(T item)
        {
            return m_set.ContainsKey(item);
        }

        /// <summary>
        /// Copy to an array.
        /// </summary>
        /// <param name="array">Array to copy to.</param>
        /// <param name="arrayIndex">Index of the array to be copied to.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
           m_set.Keys.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Remove an item from the set.
        /// </summary>
        /// <param name="item">Item to be removed.</param>
        /// <returns>A boolean value indicating if the item is removed successfully.</returns>
        public bool Remove(T item)
        {
            return m_set.Remove(item);
        }

        /// <summary>
        /// Override virtual function.
        /// </summary>
        /// <param name="obj">Object to be compared.</param>
        /// <returns>True if the object is the same, false if not.</returns>
        public override bool Equals(object obj)
        {
            // Two sets are equal when they hold the same count and their items match one by one in
            // sorted order.
            if (obj == this)
            {
                return true;
            }

            var otherSet = obj as SortedSet<T>;
            if (otherSet != null && Count == otherSet.Count)
            {
                // Current is read before the first MoveNext, so on the first pass it holds
                // default(T) for both sets.
                var enThis = ((IEnumerable<T>)this).GetEnumerator();
                var enOther = ((IEnumerable<T>)otherSet).GetEnumerator();
                do
                {
                    var currentThis = enThis.Current;
                    var currentOther = enOther.Current;

                    if (currentThis != null)
                    {
                        if (!(currentThis.Equals(currentOther)))
                            return false;
                    }
                    else if (currentOther != null)
                    {
                        return false;
                    }

                } while (enThis.MoveNext() && enOther.MoveNext());

                return true;
            }

            return false;
        }

        /// <summary>
        /// Override virtual function.
        /// </summary>
        /// <returns>Hash Code of this object.</returns>
        public override int GetHashCode()
        {
            // The hash combines the item hashes in sorted order, so equal sets share a hash.
            int hash = 17;
            foreach (var item in m_set.Keys)
            {
                hash = unchecked(hash * 31 + (item == null ? 0 : item.GetHashCode()));
            }
            return hash;
        }

        /// <summary>
        /// Enumerator interface implementation.
        /// SortedDictionary enumerator is unfortunatelly not exposed so here a simple wrapper is defined.
        /// </summary>
        public struct Enumerator : IEnumerator<T>
        {
            private SortedDictionary<T, T>.KeyCollection.Enumerator mEnumerator;

            public Enumerator(SortedDictionary<T, T>.KeyCollection.Enumerator enumerator)
            {
                mEnumerator = enumerator;
            }

            /// <summary>
            /// Current property.
            /// </summary>
            object global::System.Collections.IEnumerator.Current
            {
                get
                {
                    return mEnumerator.Current;
                }
            }

            /// <summary>
            /// Current property.
            /// </summary>
            public T Current
            {
                get
                {
                    return mEnumerator.Current;
                }
            }

            /// <summary>
            /// Move to Next.
            /// </summary>
            public bool MoveNext()
            {
                return mEnumerator.MoveNext();
            }

            /// <summary>
            /// Dispose this instance.
            /// </summary>
            public void Dispose()
            {
                mEnumerator.Dispose();
            }

            /// <summary>
            /// Reset to beginning.
            /// </summary>
            public void Reset()
            {
                (mEnumerator as global::System.Collections.IEnumerator).Reset();
            }
        }
    }
}
