/*
 * Keeps key-value entries in a serialized list and turns them into a Dictionary on the first
 * GetTable call, then caches it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SerializeDictionary {
	// テーブルの中身をListで格納し、Table()で併せてコンバートしDictionaryで返す
	[System.Serializable]
	public class DataBaseTable<TKey, TValue, Type> where Type : KeyAndValue<TKey, TValue>{
		[SerializeField] List<Type> list;
		private Dictionary<TKey, TValue> table;
		
		/// <summary>
		/// テーブルの生成
		/// </summary>
		/// <returns>The table.</returns>
		public Dictionary<TKey, TValue> GetTable() {
			// Built once; edits to list after the first call do not reach the cached table.
			if(table == null) {
				table = ConvertListToDictionary(list);
			}
			return table;
		}
		
		/// <summary>
		/// テーブルの生成
		/// </summary>
		/// <returns>The table.</returns>
		/// <param name="list">List.</param>
		private static Dictionary<TKey, TValue> ConvertListToDictionary(List<Type> list) {
			Dictionary<TKey, TValue> table = new Dictionary<TKey, TValue>();
			foreach(KeyAndValue<TKey, TValue> kv in list) {
				// Dictionary.Add throws ArgumentException on a duplicate key, so list keys must be
				// unique.
				table.Add(kv.Key, kv.Value);
			}
			return table;
		}
	}
}// namespace SerializeDictionary
