using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Stores values under a pair of keys as a dictionary of inner dictionaries. An inner dictionary is
/// created on the first write for a new outer key.
/// </summary>
public class MultiKeyDictionary<K1, K2, V> : Dictionary<K1, Dictionary<K2, V>>
{
    /// <summary>
    /// The getter throws ArgumentOutOfRangeException when either key is absent. The setter creates
    /// the inner dictionary when needed and overwrites any existing value.
    /// </summary>
    public V this[K1 key1, K2 key2]
    {
        get
        {
            if (!ContainsKey(key1) || !this[key1].ContainsKey(key2))
            {
                throw new ArgumentOutOfRangeException();
            }

            return this[key1][key2];
        }
        set
        {
            if (!ContainsKey(key1))
            {
                this[key1] = new Dictionary<K2, V>();
            }
            this[key1][key2] = value;
        }
    }

    /// <summary>
    /// Unlike Dictionary.Add, an existing key pair is overwritten rather than rejected.
    /// </summary>
    public void Add(K1 key1, K2 key2, V value)
    {
        if (!ContainsKey(key1))
        {
            this[key1] = new Dictionary<K2, V>();
        }
        this[key1][key2] = value;
    }

    public bool ContainsKey(K1 key1, K2 key2)
    {
        return ContainsKey(key1) && this[key1].ContainsKey(key2);
    }

    /// <summary>
    /// Flattens all inner dictionaries into one sequence. For example, {a:{x:1,y:2}, b:{z:3}}
    /// yields 1, 2, 3.
    /// </summary>
    public IEnumerable<V> Values
    {
        get
        {
            return base.Values.SelectMany(baseDict => baseDict.Keys, (baseDict, baseKey) => baseDict[baseKey]);
        }
    }
}
