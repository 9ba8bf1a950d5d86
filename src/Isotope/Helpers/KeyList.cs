/*
 * Maps keys to values with two index-aligned lists, finding keys by linear scan with the supplied
 * comparer. Add skips duplicate checks, so lookups and Remove hit only the first match.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Isotope.Helpers
{
  public class KeyList<K, V>
  {
    private IList<K> _keys;
    private IList<V> _values;

    private IEqualityComparer<K> _comparer;

    public KeyList(int capacity, IEqualityComparer<K> comparer)
    {
      _keys = new List<K>(capacity);
      _values = new List<V>(capacity);

      _comparer = comparer;
    }

    public V this[K key]
    {
      get
      {
        int i = IndexOf(key);
        // A missing key gives default(V), such as 0 for int, not an exception.
        return i >= 0 ? _values[i] : default(V);
      }

      set
      {
        int i = IndexOf(key);
        if (i >= 0) _values[i] = value;
        else Add(key, value);
      }
    }

    public void Add(K key, V value)
    {
      _keys.Add(key);
      _values.Add(value);
    }

    public void Remove(K key)
    {
      int i = IndexOf(key);

      if (i >= 0)
      {
        _keys.RemoveAt(i);
        // Removing at the same index from both lists keeps them aligned.
        _values.RemoveAt(i);
      }
    }

    private int IndexOf(K key)
    {
      for (int i = 0; i < _keys.Count; i++)
        if (_comparer.Equals(key, _keys[i]))
          return i;

      return -1;
    }
  }
}
