/*
 * Maps int keys to lists of values, creating a key's list on its first Add or on an indexer read.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLMultiMap<V>
{
    Dictionary<int, List<V>> _dictionary = new Dictionary<int, List<V>>();

    /// <summary>
    /// Copies only the key-to-list mapping. Both maps share the same List instances, so a value
    /// added to an existing list through one map shows up in the other.
    /// </summary>
    public PLMultiMap(PLMultiMap<V> copy)
    {
        _dictionary = new Dictionary<int, List<V>>();
        _dictionary = new Dictionary<int, List<V>>(copy.RawDictionary);
    }

    public PLMultiMap()
    {
    }

    public void Add(int key, V value)
    {
        List<V> container;
        if (_dictionary.TryGetValue(key, out container))
        {
            container.Add(value);
        }
        else
        {
            container = new List<V>();
            container.Add(value);
            _dictionary[key] = container;
        }
    }

    /// <summary>
    /// Replaces any existing list with an empty one, dropping that key's values.
    /// </summary>
    public void AddKey(int key)
    {
        List<V> container = new List<V>();
        _dictionary[key] = container;
    }

    public IEnumerable<int> Keys
    {
        get { return _dictionary.Keys; }
    }

    public Dictionary<int, List<V>> RawDictionary
    {
        get { return _dictionary; }
        set { _dictionary = value; }
    }

    public bool ContainsKey (int key)
    {
        return _dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Reading a missing key inserts an empty list, so ContainsKey returns true afterwards.
    /// </summary>
    public List<V> this[int key]
    {
        get
        {
            var container = default(List<V>);
            if (!_dictionary.TryGetValue(key, out container))
            {
                container = new List<V>();
                _dictionary[key] = container;
            }
            return container;
        }
    }

    public void Clear()
    {
        _dictionary.Clear();
    }
}
