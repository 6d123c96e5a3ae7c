using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class CustomDictionary<TKey, TValue>
{
    [Serializable]
    public class Entry
    {
        public TKey Key;
        public TValue Value;
    }

    public List<Entry> Entries = new List<Entry>();

    public Dictionary<TKey, TValue> Dictionary => Entries.ToDictionary(entry => entry.Key, entry => entry.Value);
}
