using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NDBGen
{
    /// <summary>
    /// Read-only view over a dictionary it does not copy, so later changes to the wrapped
    /// dictionary show through. It exposes lookup, count and enumeration only.
    /// </summary>
    public class ReadOnlyDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private IDictionary<TKey, TValue> innerDictionary;

        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
        {
            innerDictionary = dictionary;
        }

        public bool ContainsKey(TKey key)
        {
            return innerDictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return innerDictionary.TryGetValue(key, out value);
        }

        public TValue this[TKey key]
        {
            get { return innerDictionary[key]; }
        }

        public int Count
        {
            get { return innerDictionary.Count; }
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return innerDictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return innerDictionary.GetEnumerator();
        }

        /// <summary>
        /// Keys and values are compared in enumeration order, so two dictionaries with equal
        /// entries can still compare unequal when that order differs. GetHashCode is not overridden
        /// to match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherRoDict = obj as ReadOnlyDictionary<TKey, TValue>;
            if (otherRoDict == null) return false;

            return
                innerDictionary.Keys.SequenceEqual(otherRoDict.innerDictionary.Keys) &&
                innerDictionary.Values.SequenceEqual(otherRoDict.innerDictionary.Values);
        }

        /// <summary>
        /// Creates a new <see cref="ReadOnlyDictionary{TKey,TValue}"/>, reusing the same keys, but having a different value type.
        /// </summary>
        /// <typeparam name="TValue2">The derived value type used for the new <see cref="ReadOnlyDictionary{TKey,TValue}"/>.</typeparam>
        /// <returns>A new <see cref="ReadOnlyDictionary{TKey,TValue}"/>, containing one entry for each key/value pair in the original <see cref="ReadOnlyDictionary{TKey,TValue}"/></returns>
        public ReadOnlyDictionary<TKey, TValue2> ToParentValueDictionary<TValue2>()
        {
            // The value is cast through object, so TValue2 must be a type the stored value
            // actually is, such as a base type or interface. Otherwise an InvalidCastException is
            // thrown while the dictionary is built.
            return new ReadOnlyDictionary<TKey, TValue2>(this.ToDictionary(e => e.Key, e => (TValue2)(object)e.Value));
        }
    }
}
