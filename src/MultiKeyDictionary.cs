/*
 * A two-level dictionary whose indexer creates an empty inner dictionary for a missing outer key,
 * so reads always return a dictionary but also add entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Hides rather than overrides the base indexer, so code typed as the base Dictionary skips the
    /// auto-create.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key))
            {
                // key not found - create a new one.
                base.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> retrievedObj;
            base.TryGetValue(key, out retrievedObj);
            return retrievedObj;
        }
    }

    /// <summary>
    /// Checks both keys without creating any entry.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> firstDictionary;
        base.TryGetValue(key1, out firstDictionary);
        if (firstDictionary == null)
        {
            return false;
        }
        else
        {
            return firstDictionary.ContainsKey(key2);
        }
    }
}
