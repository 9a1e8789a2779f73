/*
 * JSON helpers as extension methods: Hashtable and string dictionaries encode through
 * JSON.jsonEncode, and strings decode through JSON.jsonDecode.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Networking;
using TMPro;

using System.Security.Cryptography.X509Certificates;

using UnityEngine.UI;



//跟JSON有关的工具 
public static class MiniJsonExtensions {
	public static string toJson(this Hashtable obj) {
		return JSON.jsonEncode(obj);
	}

	public static string toJson(this Dictionary<string, string> obj) {
		return JSON.jsonEncode(obj);

	}

	/// <summary>
	/// The as-cast gives null when the decoded value has another type.
	/// </summary>
	public static ArrayList arrayListFromJson(this string json) {
		return JSON.jsonDecode(json) as ArrayList;
	}

	public static Hashtable hashtableFromJson(this string json) {
		return JSON.jsonDecode(json) as Hashtable;
	}
}
