namespace SerializeDictionary {
	/// <summary>
	/// DataBaseTable の1行 (インスペクタで編集できるキーと値の組)
	/// </summary>
	[System.Serializable]
	public class KeyAndValue<TKey, TValue> {
		public TKey Key;
		public TValue Value;
	}
}// namespace SerializeDictionary
