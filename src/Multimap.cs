/*
 * Maps each key to a growable list of values by wrapping a dictionary, and creates a key's list on
 * first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Multimap<K, V> : IEnumerable<KeyValuePair<K, ICollection<V>>>
{

    private readonly Dictionary<K, ICollection<V>> _items = new Dictionary<K, ICollection<V>>();
    
    IEnumerator<KeyValuePair<K, ICollection<V>>> IEnumerable<KeyValuePair<K, ICollection<V>>>.GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    public ICollection<V> this[K key]
    {
        get
        {
            // Reading a missing key through the indexer adds an empty list, so ContainsKey then
            // reports true for that key.
            if (!_items.ContainsKey(key))
            {
                _items[key] = new List<V>();
            }
            return _items[key];
        }
    }

    public ICollection<K> Keys
    {
        get { return _items.Keys; }
    }

    public ICollection<ICollection<V>> Values
    {
        get { return _items.Values; }
    }

    /// <summary>
    /// Values are kept in a List, so duplicates and insertion order are preserved.
    /// </summary>
    public void Add(K key, V value)
    {
        this[key].Add(value);
    }

    public bool Remove(K key, V value)
    {
        if (!_items.ContainsKey(key))
        {
            return false;
        }

        // Removes one matching value; the key stays even when its list becomes empty.
        return _items[key].Remove(value);
    }

    public bool RemoveAll(K key)
    {
        return _items.Remove(key);
    }

    public void Clear()
    {
        _items.Clear();
    }

    public bool ContainsKey(K key)
    {
        return _items.ContainsKey(key);
    }

    public bool ContainsValue(K key, V value)
    {
        return _items.ContainsKey(key) && _items[key].Contains(value);
    }

    public IEnumerator GetEnumerator()
    {
        return _items.GetEnumerator();
    }

}
