/*
 * Turns objects into signed text for the network and back. A packer serializes with MessagePack or
 * LitJson, then turns the bytes into text: through Encrypter for the Enc types, Base64 for
 * MsgPack, plain UTF-8 for Json. Pack prefixes the text with a two-hex-digit padding length and a
 * 64-character HMAC-SHA256 of the serialized bytes. Unpack splits that header off, decodes, trims
 * the padding, recomputes the HMAC with the same token, and deserializes only when the hashes
 * match. Serialization failures are logged and give null or default instead of exceptions.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using LitJson;
using MsgPack;

public class NetworkPacker {
	#region Packer
	public enum Type {
		MsgPackEnc,
		MsgPack,
		JsonEnc,
		Json,
	};
	const Type defaultType = Type.MsgPack;

	#region Packer（インターフェイス）
	/// <summary>
	/// Encoding goes through Encrypter by default; the plain variants override both directions.
	/// </summary>
	abstract class PackerBase {
		public abstract byte[] Pack(object obj);
		public virtual string Encrypt(byte[] bytes) {
			return Encrypter.Encrypt(bytes);
		}
		public virtual byte[] Decrypt(string text) {
			return Encrypter.DecryptToBytes(text);
		}
	}
    abstract class UnpackerBase<T> {
        public abstract T Unpack(byte[] bytes);
        public virtual byte[] Decrypt(string text) {
            return Encrypter.DecryptToBytes(text);
        }
    }
    #endregion

    #region MsgPackWithEncrypt
    /// <summary>
    /// Returns null when MessagePack fails, which Pack treats as nothing to send.
    /// </summary>
    class MsgPackEncP : PackerBase {
		public override byte[] Pack(object obj) {
			byte[] bytes = null;
            try {
                ObjectPacker packer = new ObjectPacker();
                bytes = packer.Pack(obj);
            }catch(Exception e) {
                LHDebug.Log("MsgPack Pack Error: " + e );
            }
			return bytes;
		}
	}
    class MsgPackEncUnp<T> : UnpackerBase<T> {
        public override T Unpack(byte[] bytes) {
            T obj = default(T);
            try {
                ObjectPacker packer = new ObjectPacker();
                obj = packer.Unpack<T>(bytes);
            } catch (Exception e) {
                LHDebug.Log("MsgPack Unpack Error: " + e);
            }
            return obj;
        }
    }
    #endregion

    #region MsgPack
    /// <summary>
    /// Base64 decoding restores the exact bytes, so Pack computes a padding of 0 for this type.
    /// </summary>
    class MsgPackP : MsgPackEncP {
		public override string Encrypt(byte[] bytes) {
			return Convert.ToBase64String(bytes);
		}
		public override byte[] Decrypt(string text) {
			return Convert.FromBase64String(text);
		}
	}
    class MsgPackUnp<T> : MsgPackEncUnp<T> {
        public override byte[] Decrypt(string text) {
            return Convert.FromBase64String(text);
        }
    }
    #endregion

    #region JsonWithEncrypt
    class JsonEncP : PackerBase {
		public override byte[] Pack(object obj) {
			byte[] bytes = null;
            try {
                string jsonStr = JsonMapper.ToJson(obj);
                bytes = Encoding.UTF8.GetBytes(jsonStr);
            }catch(Exception e) {
                LHDebug.Log("Json Pack Error: " + e);
            }
			return bytes;
		}
	}
    class JsonEncUnp<T> : UnpackerBase<T> {
        public override T Unpack(byte[] bytes)
        {
            T obj = default(T);

            string text = Encoding.UTF8.GetString(bytes);
            try {
                obj = JsonMapper.ToObject<T>(text);
            } catch (Exception e) {
                LHDebug.Log("Json Unpack Error: " + e);
            }
            return obj;
        }
    }
	#endregion

	#region Json
	/// <summary>
	/// A UTF-8 round trip, so the text sent is the JSON itself.
	/// </summary>
	class JsonP : JsonEncP {
		public override string Encrypt(byte[] bytes) {
			return Encoding.UTF8.GetString(bytes);
		}
		public override byte[] Decrypt(string text) {
			return Encoding.UTF8.GetBytes(text);
		}
	}
    class JsonUnp<T> : JsonEncUnp<T> {
        public override byte[] Decrypt(string text) {
            return Encoding.UTF8.GetBytes(text);
        }
    }
    #endregion
    #endregion


    /// <summary>
    /// Returns an empty string when serialization fails.
    /// </summary>
    public static string Pack(object obj, string token, Type type = defaultType)
	{
		string text	= string.Empty;

        PackerBase packer     = CreatePacker(type);
		byte[] gzipBytes	= packer.Pack(obj);
        if( gzipBytes != null )
        {
        	string encText		= packer.Encrypt(gzipBytes);
        	// The hash covers the serialized bytes, not the encoded text.
        	string hash		    = CreateHash(gzipBytes, token);
        	// Decodes its own output to measure how many bytes encoding adds; e.g. 30 serialized
        	// bytes that decode back as 32 give a padding of 2 and a header of "02".
        	byte[] bytes		= packer.Decrypt(encText);
	        text				= MergeData( bytes.Length - gzipBytes.Length, hash, encText);
        }

		return text;
	}

	/// <summary>
	/// Returns default when the header does not parse, the hash differs, or deserialization fails.
	/// </summary>
	public static T Unpack<T>(string text, string token, Type type = defaultType) {
        T obj = default(T);
        UnpackerBase<T> unpacker    = CreateUnpacker<T>(type);

        int paddingLength;
        string hash;
        string encText;
        if (SplitData(text, out paddingLength, out hash, out encText)) {
			byte[] bytes	= unpacker.Decrypt(encText);
			bytes			= RemovePadding(bytes, paddingLength);
            string newHash  = CreateHash(bytes, token);

            if (newHash == hash) {
				try {
					obj					= unpacker.Unpack(bytes);
				}catch(Exception e) {
					LHDebug.Log("NetworkPacker.Unpack Error: " + e );
				}
            }
        }

		return obj;
    }

	static PackerBase CreatePacker(Type type) {
        switch(type){
		  case Type.MsgPackEnc: return new MsgPackEncP();
          case Type.MsgPack: return new MsgPackP();
          case Type.JsonEnc: return new JsonEncP();
          default: return new JsonP();
        }
    }
    static UnpackerBase<T> CreateUnpacker<T>(Type type) {
        switch(type) {
		  case Type.MsgPackEnc: return new MsgPackEncUnp<T>();
          case Type.MsgPack: return new MsgPackUnp<T>();
          case Type.JsonEnc: return new JsonEncUnp<T>();
          default: return new JsonUnp<T>();
        }
    }

	/// <summary>
	/// Writes lowercase hex padded to two characters, e.g. 10 becomes "0a"; the value must stay
	/// within 0 to 255 to fit the header.
	/// </summary>
	static string MergeData(int paddingLength, string hash, string data) {
		string paddingText= Convert.ToString(paddingLength, 16).PadLeft(2, '0');
		return paddingText + hash + data;
    }

    /// <summary>
    /// Expects two hex characters of padding, then 64 hash characters, then the payload, so the
    /// input must be at least 66 characters long.
    /// </summary>
    static bool SplitData(string inBuf, out int paddingLength, out string hash, out string outBuf) {
		const	int lengthSize	= 2;
		string paddingText		= inBuf.Substring(0, lengthSize);
		hash					= string.Empty;
		outBuf					= string.Empty;
        if(int.TryParse(paddingText, System.Globalization.NumberStyles.HexNumber, null, out paddingLength)) {
	        const int hashSize	= 64;
			hash					= inBuf.Substring(lengthSize, hashSize);
			outBuf					= inBuf.Substring(lengthSize + hashSize, inBuf.Length - lengthSize - hashSize);
            return true;
        }
        return false;
    }

	/// <summary>
	/// Keeps the first Length minus paddingLength bytes, e.g. 32 bytes with padding 2 leave 30.
	/// </summary>
	static byte[] RemovePadding(byte[] bytes, int paddingLength) {
		if (paddingLength != 0) {
			MemoryStream ms = new MemoryStream();
			ms.Write(bytes, 0, bytes.Length - paddingLength);
			bytes			= ms.ToArray();
		}

		return bytes;
	}

    /// <summary>
    /// A null or empty token falls back to FixedHashKey from the NetworkManager config, so
    /// Initialize must have run. The 32-byte HMAC becomes 64 lowercase hex characters, which
    /// matches hashSize in SplitData.
    /// </summary>
    static string CreateHash(byte[] src, string token) {
        if (string.IsNullOrEmpty(token)) { token = SingletonMonoBehaviour<NetworkManager>.Instance.Config.FixedHashKey; }
        
		byte[] byte_key = Encoding.UTF8.GetBytes(token);
        HMACSHA256 hmac = new HMACSHA256(byte_key);
        byte[] hash     = hmac.ComputeHash(src);
       	hmac.Clear();

       	string hashStr = string.Empty;
        foreach (byte b in hash) {
          	// PadLeft keeps two characters per byte, e.g. 0x0a becomes "0a" and not "a".
          	hashStr += Convert.ToString(b, 16).PadLeft(2, '0');
        }

       	return hashStr;
    }
}
