/*
 * Wraps a Dictionary behind both the generic and the non-generic dictionary interfaces and
 * forwards almost every call to it. The exception is reading a missing key through the indexer or
 * TryGetValue, which stores default(TValue) under that key and returns it. A plain read can
 * therefore grow Count, and a later Add of the same key throws as it would with any Dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Galroza.Utils
{
	public class DictionaryWithDefault<TKey, TValue> : IDictionary<TKey, TValue>, IDictionary
	{
		private IDictionary<TKey, TValue> dictionary;

		public DictionaryWithDefault()
		{
			dictionary = new Dictionary<TKey, TValue>();
		}

		public ICollection<TKey> Keys { get { return dictionary.Keys; } }
		public ICollection<TValue> Values { get { return dictionary.Values; } }

		public int Count { get { return dictionary.Count; } }
		public bool IsReadOnly { get { return dictionary.IsReadOnly; } }
		public bool IsFixedSize { get { return false; } }

		public bool IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return null; } }

		ICollection IDictionary.Keys { get { return dictionary.Keys as ICollection; } }
		ICollection IDictionary.Values { get { return dictionary.Values as ICollection; } }

		public TValue this[TKey key]
		{
			get
			{
				TValue value;
				// TryGetValue inserts missing keys, so reading d["x"] on an empty int-valued
				// instance returns 0 and leaves Count at 1.
				this.TryGetValue(key, out value);
				return value;
			}
			set
			{
				dictionary[key] = value;
			}
		}

		public object this[object key]
		{
			get
			{
				// The cast throws for a key that is not a TKey, unlike Contains(object) and
				// Remove(object), which check the type first.
				return this[(TKey)key];
			}
			set
			{
				dictionary[(TKey)key] = (TValue)value;
			}
		}

		public void Add(TKey key, TValue value)
		{
			dictionary.Add(key, value);
		}
		public bool ContainsKey(TKey key)
		{
			return dictionary.ContainsKey(key);
		}
		public bool Remove(TKey key)
		{
			return dictionary.Remove(key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			// On a miss Dictionary.TryGetValue sets value to default(TValue), and that is the
			// value stored here. The method returns true for every key, whether it was found or
			// added.
			if (!dictionary.TryGetValue(key, out value))
			{
				this.Add(key, value);
			}

			return true;
		}

		public void Add(KeyValuePair<TKey, TValue> kvp)
		{
			dictionary.Add(kvp);
		}

		public void Add(object key, object value)
		{
			this.Add((TKey)key, (TValue)value);
		}

		public void Clear()
		{
			dictionary.Clear();
		}

		public bool Contains(KeyValuePair<TKey, TValue> kvp)
		{
			return dictionary.Contains(kvp);
		}

		public bool Contains(object key)
		{
			return key is TKey && dictionary.ContainsKey((TKey)key);
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			dictionary.CopyTo(array, arrayIndex);
		}

		public bool Remove(KeyValuePair<TKey, TValue> kvp)
		{
			return dictionary.Remove(kvp);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return ((IDictionary)dictionary).GetEnumerator();
		}

		public void Remove(object key)
		{
			if (key is TKey)
			{
				dictionary.Remove((TKey)key);
			}
		}

		public void CopyTo(Array array, int index)
		{
			((ICollection)dictionary).CopyTo(array, index);
		}
	}
}
