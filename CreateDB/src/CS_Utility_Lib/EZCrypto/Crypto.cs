/*
 * Static helpers that hash bytes, strings and files with MD5 and the SHA family, and encrypt or
 * decrypt data with Rijndael (AES) keyed from a passphrase. Each hash algorithm has four entry
 * points: a byte-array core, two string wrappers that differ only in whether text is encoded as
 * UTF-16 or ASCII, and a file wrapper that streams the file. All but the byte-array form return
 * uppercase hex from ByteArrayToString. The passphrase overloads derive a 32-byte key and 16-byte
 * IV from the passphrase and the shared salt, then call the key/IV overload, which runs the data
 * through a CryptoStream into memory. String encryption returns Base64 of UTF-16 bytes and string
 * decryption reverses exactly that, so both sides must use the same passphrase and the same
 * overload family.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text;

namespace CS_Utility_Lib.EZCrypto
{
	enum Hash_Algorithm
	{
		MD5 = 0,
		SHA1 = 1,
		SHA256 = 2,
		SHA384 = 3,
		SHA512 = 4
	}

	public class Crypto
	{
		/// <summary>
		/// Shared by every passphrase overload; because it never changes, one passphrase always
		/// derives the same key and IV, so encrypting the same text twice with it gives the same
		/// output.
		/// </summary>
		private static readonly byte[] _salt = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

		#region Public Functions
		#region Hash Functions
		#region MD5
		/// <summary>
		/// Core routine that the string overloads feed; it returns the raw 16-byte digest, not hex.
		/// </summary>
		public static byte[] MD5_Hash(byte[] Input)
		{
			MD5 md5Hasher = MD5.Create();
			return md5Hasher.ComputeHash(Input);
		}

		public static String MD5_HashW(String Input)
		{
			// Unicode here is UTF-16 little-endian, two bytes per character, so "abc" is hashed as
			// 6 bytes and gives a different digest from MD5_HashA("abc").
			byte[] inBytes = System.Text.Encoding.Unicode.GetBytes(Input);
			return ByteArrayToString(MD5_Hash(inBytes));
		}

		public static String MD5_HashA(String Input)
		{
			// ASCII encoding replaces any character above 127 with '?', so strings that differ
			// only in such characters hash alike.
			byte[] inBytes = System.Text.Encoding.ASCII.GetBytes(Input);
			return ByteArrayToString(MD5_Hash(inBytes));
		}

		public static string MD5_Hash(FileInfo Input)
		{
			// FileShare.Read lets other readers keep the file open, and ComputeHash reads the
			// stream to its end in chunks rather than loading the whole file.
			FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			MD5 md5Hasher = MD5.Create();
			string strRetVal = ByteArrayToString(md5Hasher.ComputeHash(fs));
			fs.Close();
			return strRetVal;
		}
		#endregion

		#region SHA1
		public static byte[] SHA1_Hash(byte[] Input)
		{
			SHA1 shaHasher = SHA1.Create();
			return shaHasher.ComputeHash(Input);
		}

		public static String SHA1_HashW(String Input)
		{
			byte[] inBytes = System.Text.Encoding.Unicode.GetBytes(Input);
			return ByteArrayToString(SHA1_Hash(inBytes));
		}

		public static String SHA1_HashA(String Input)
		{
			byte[] inBytes = System.Text.Encoding.ASCII.GetBytes(Input);
			return ByteArrayToString(SHA1_Hash(inBytes));
		}

		public static string SHA1_Hash(FileInfo Input)
		{
			FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			SHA1 shaHasher = SHA1.Create();
			string strRetVal = ByteArrayToString(shaHasher.ComputeHash(fs));
			fs.Close();
			return strRetVal;
		}
		#endregion

		#region SHA256
		public static byte[] SHA256_Hash(byte[] Input)
		{
			SHA256 shaHasher = SHA256.Create();
			return shaHasher.ComputeHash(Input);
		}

		public static String SHA256_HashW(String Input)
		{
			byte[] inBytes = System.Text.Encoding.Unicode.GetBytes(Input);
			return ByteArrayToString(SHA256_Hash(inBytes));
		}

		public static String SHA256_HashA(String Input)
		{
			byte[] inBytes = System.Text.Encoding.ASCII.GetBytes(Input);
			return ByteArrayToString(SHA256_Hash(inBytes));
		}

		public static string SHA256_Hash(FileInfo Input)
		{
			FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			SHA256 shaHasher = SHA256.Create();
			string strRetVal = ByteArrayToString(shaHasher.ComputeHash(fs));
			fs.Close();
			return strRetVal;
		}
		#endregion

		#region SHA384
		public static byte[] SHA384_Hash(byte[] Input)
		{
			SHA384 shaHasher = SHA384.Create();
			return shaHasher.ComputeHash(Input);
		}

		public static String SHA384_HashW(String Input)
		{
			byte[] inBytes = System.Text.Encoding.Unicode.GetBytes(Input);
			return ByteArrayToString(SHA384_Hash(inBytes));
		}

		public static String SHA384_HashA(String Input)
		{
			byte[] inBytes = System.Text.Encoding.ASCII.GetBytes(Input);
			return ByteArrayToString(SHA384_Hash(inBytes));
		}

		public static string SHA384_Hash(FileInfo Input)
		{
			FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			SHA384 shaHasher = SHA384.Create();
			string strRetVal = ByteArrayToString(shaHasher.ComputeHash(fs));
			fs.Close();
			return strRetVal;
		}
		#endregion

		#region SHA512
		public static byte[] SHA512_Hash(byte[] Input)
		{
			SHA512 shaHasher = SHA512.Create();
			return shaHasher.ComputeHash(Input);
		}

		public static String SHA512_HashW(String Input)
		{
			byte[] inBytes = System.Text.Encoding.Unicode.GetBytes(Input);
			return ByteArrayToString(SHA512_Hash(inBytes));
		}

		public static String SHA512_HashA(String Input)
		{
			byte[] inBytes = System.Text.Encoding.ASCII.GetBytes(Input);
			return ByteArrayToString(SHA512_Hash(inBytes));
		}

		public static string SHA512_Hash(FileInfo Input)
		{
			FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			SHA512 shaHasher = SHA512.Create();
			string strRetVal = ByteArrayToString(shaHasher.ComputeHash(fs));
			fs.Close();
			return strRetVal;
		}
		#endregion
		#endregion

		#region Encryption/Decryption
		#region AES
		public static String AES_Encrypt(String clearText, String Passkey)
		{
			byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
			// GetBytes(32) and then GetBytes(16) take consecutive bytes from one derivation
			// stream, so the IV is not a copy of the start of the key; this order must match the
			// one in AES_Decrypt.
			PasswordDeriveBytes PwdBytes = new PasswordDeriveBytes(Passkey, _salt);
			byte[] encBytes = AES_Encrypt(clearBytes, PwdBytes.GetBytes(32), PwdBytes.GetBytes(16));

			return Convert.ToBase64String(encBytes);
		}

		public static byte[] AES_Encrypt(byte[] clearData, String Passkey)
		{
			PasswordDeriveBytes PwdBytes = new PasswordDeriveBytes(Passkey, _salt);
			byte[] encData = AES_Encrypt(clearData, PwdBytes.GetBytes(32), PwdBytes.GetBytes(16));
			return encData;
		}

		/// <summary>
		/// Default Rijndael settings are CBC with PKCS7 padding and a 16-byte block, so the 16-byte
		/// IV fits and the output is padded to the next multiple of 16: 20 clear bytes give 32, and
		/// 32 give 48.
		/// </summary>
		public static byte[] AES_Encrypt(byte[] clearData, byte[] Key, byte[] IV)
		{
			MemoryStream ms = new MemoryStream();
			Rijndael alg = Rijndael.Create();
			alg.Key = Key;
			alg.IV = IV;
			CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
			cs.Write(clearData, 0, clearData.Length);
			// Closing the CryptoStream flushes the final padded block into ms; reading ms before
			// this would miss it.
			cs.Close();
			byte[] encryptedData = ms.ToArray();
			ms.Close();
			alg.Clear();
			return encryptedData;
		}

		public static String AES_Decrypt(String cipherText, String Passkey)
		{
			// Throws FormatException if the text is not valid Base64, before any key derivation.
			byte[] cipherBytes = Convert.FromBase64String(cipherText);
			PasswordDeriveBytes PwdBytes = new PasswordDeriveBytes(Passkey, _salt);
			byte[] clearBytes = AES_Decrypt(cipherBytes, PwdBytes.GetBytes(32), PwdBytes.GetBytes(16));
			return System.Text.Encoding.Unicode.GetString(clearBytes);
		}

		public static byte[] AES_Decrypt(byte[] cipherData, String Passkey)
		{
			PasswordDeriveBytes PwdBytes = new PasswordDeriveBytes(Passkey, _salt);
			byte[] clearData = AES_Decrypt(cipherData, PwdBytes.GetBytes(32), PwdBytes.GetBytes(16));
			return clearData;
		}

		public static byte[] AES_Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
		{
			MemoryStream ms = new MemoryStream();
			Rijndael alg = Rijndael.Create();
			alg.Key = Key;
			alg.IV = IV;
			// The write-mode stream mirrors AES_Encrypt; a wrong key, wrong IV or altered data
			// normally fails the padding check when cs.Close runs and throws
			// CryptographicException.
			CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
			cs.Write(cipherData, 0, cipherData.Length);
			cs.Close();
			byte[] clearData = ms.ToArray();
			ms.Close();
			alg.Clear();
			return clearData;
		}
		#endregion
		#endregion
		#endregion

		#region Private Functions
		#region I/O Functions
		#region Buffstring converters
		/// <summary>
		/// Each byte becomes two uppercase hex digits, e.g. 0x0A gives "0A", so a 16-byte MD5
		/// digest yields 32 characters; the builder starts at half that length and grows as needed.
		/// </summary>
		private static String ByteArrayToString(byte[] arrInput)
		{
			int i;
			StringBuilder sOutput = new StringBuilder(arrInput.Length);
			for (i = 0; i < arrInput.Length; i++)
			{
				sOutput.Append(arrInput[i].ToString("X2"));
			}
			return sOutput.ToString();
		}
		#endregion
		#endregion
		#endregion
	}
}
