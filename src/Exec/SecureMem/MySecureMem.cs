/*
 * SecureInt stores the int XORed with a fixed mask, and Get XORs it back. An instance that was
 * never Set returns zero.
 */
using UnityEngine;

public class MemoryPatch
{
	public class SecureInt
	{
		[SerializeField]
		private int intValue;	//制限付いてない普通のint.
		[SerializeField]
		private int randValue;	//ランダム用の値

		public SecureInt(){}

		public int Get() {
			return intValue ^ randValue;
		}

		public void Set(int val) {
			randValue = 0xABCDEF;
			intValue = val ^ randValue;
		}
	}
}
