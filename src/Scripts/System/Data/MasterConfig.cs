/*
 * Holds configuration values and the master data assets that DataLoader indexes.
 */
using UnityEngine;

public class MasterConfig : ScriptableObject
{
		public Vector2 windowSize;
		public int frameRate;
		public string hashSalt;
		public string photonVersion;
		public ScriptableObject[] masterDatas;
}
