/*
 * Encrypts and decrypts text with AES-CBC and Base64. Create takes the key from a SHA-256 hash of
 * the given string, 32 bytes, so AES-256, and the IV from an MD5 hash, 16 bytes. Both methods use
 * zero padding; decryption trims trailing NUL characters, so a plaintext that ends in NUL comes
 * back shorter. Callers dispose the Aes object that Create returns.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES（固定IV、ゼロ詰め、Base64）での暗号化
/// 鍵は文字列のSHA-256、IVは鍵文字列のMD5
/// </summary>
public class NwEncryptBase
{
	public string EncryptByToken(string text, string token)
	{
		using (Aes aes = Create(token))
		{
			byte[] plain = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV, PaddingMode.Zeros));
		}
	}

	/// <summary>
	/// 復号して末尾のゼロ詰めを外す
	/// </summary>
	public string DecryptByFixedIV(string text, string key)
	{
		using (Aes aes = Create(key))
		{
			byte[] plain = aes.DecryptCbc(Convert.FromBase64String(text), aes.IV, PaddingMode.Zeros);
			return Encoding.UTF8.GetString(plain).TrimEnd('\0');
		}
	}

	private static Aes Create(string key)
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
		aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(key));
		return aes;
	}
}
