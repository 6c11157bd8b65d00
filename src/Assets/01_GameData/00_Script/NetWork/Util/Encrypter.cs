/*
 * Encrypts byte arrays for on-device storage with AES-CBC and Base64, and turns such text back
 * into bytes. The key and IV are hashed from one string during static initialization and shared by
 * both methods, so text written by Encrypt decrypts with DecryptToBytes only while that string
 * stays the same; text that is not valid Base64 makes DecryptToBytes throw.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 端末に保存するデータの暗号化（AES、Base64）
/// ゼロ詰めは復号後も残る（NetworkPackerが長さで外す）
/// </summary>
public static class Encrypter
{
	private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("LocalSaveData"));
	private static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes("LocalSaveData"));

	public static string Encrypt(byte[] bytes)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key;
			return Convert.ToBase64String(aes.EncryptCbc(bytes, IV, PaddingMode.Zeros));
		}
	}

	public static byte[] DecryptToBytes(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key;
			return aes.DecryptCbc(Convert.FromBase64String(text), IV, PaddingMode.Zeros);
		}
	}
}
