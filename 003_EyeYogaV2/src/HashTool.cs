/*
 * Static helpers for non-generic Hashtable and object values. The defaulting lookups return the
 * "未查" marker for absent keys, and ObjAsHashtable turns that marker or "" back into null.
 */
using System.Collections;
using System.Collections.Generic;

public class HashTool 
{
    public static Hashtable ObjAsHashtable(object obj)
    {
        // Both literals are interned constants, so passing GetHashDefault(h, "x") for a missing
        // key here matches the second check and yields null.
        if (obj == (object)"")
        {
            return null; 
        }
        if (obj == (object)"未查")
        {
            return null;
        }

        return obj as Hashtable;
    }

    public static List<object> ObjAsList(object obj)
    {
        return obj as List<object>;
    }

    public static object RandHash(Hashtable hashtable, string k)
    {
        return hashtable[k];
    }

    public static object RandHashDefault(Hashtable hashtable, string k,string def="未查")
    {
        // The Hashtable indexer gives null for an absent key, so a present key holding null also
        // returns def.
        if (hashtable[k] == null )
            return def;
        return hashtable[k];
    }

    public static object GetHashDefault(Hashtable hashtable, string k, string def = "未查")
    {
        if (hashtable[k] == null)
            return def;
        return hashtable[k];
    }

    public static void AddHash(Hashtable hashtable,object k,object v)
    {
        hashtable.Add(k, v);
    }

    public static void RemoveHash(Hashtable hashtable, object k)
    {
        hashtable.Remove(k);
    }

    public static void ClearHash(Hashtable hashtable)
    {
        hashtable.Clear();
    }

    /// <summary>
    /// Normalizes digits, so "007" becomes "7"; non-numeric or out-of-int-range text throws.
    /// </summary>
    public static string IntToStr(string a)
    {
        return int.Parse(a).ToString();      
    }
}
