/*
 * Adds list-based key lookup to lists of key-value pairs, for keys held in order and possibly
 * repeated.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Zenvimex.Core
{
    public static class KeyPairValueListExtention
    {
        public static List<KeyValuePair<TKey,TValue>> AddOrReplace<TKey,TValue>(this List<KeyValuePair<TKey,TValue>> list, TKey key, TValue val)
        {
            // Only the first pair with the key is replaced, in place: [(a,1),(b,2)] with (a,9)
            // becomes [(a,9),(b,2)].
            var existingElem = list.FindIndex(x => x.Key.Equals(key));
            if(existingElem >= 0)
            {
                list.RemoveAt(existingElem);
                list.Insert(existingElem, new KeyValuePair<TKey,TValue>(key, val));
            }
            else
            {
                list.Add(new KeyValuePair<TKey,TValue>(key, val));
            }
            return list;
        }

        public static TValue GetValueForKey<TKey,TValue>(this List<KeyValuePair<TKey,TValue>> list, TKey matchingKey)
        {
            TValue result = default(TValue);
            // The first pair whose key matches wins; when none matches, the type's default value
            // is returned.
            var matchedElem = list.FirstOrDefault(x => x.Key.Equals(matchingKey));
            if(!matchedElem.Equals(default(KeyValuePair<TKey,TValue>)))
            {
                result = matchedElem.Value;
            }
            return result;
        }
    }
}
