/*
 * Wraps .NET hashing and Rijndael encryption in static helpers. Each hash family (MD5, SHA-1,
 * SHA-256, SHA-384, SHA-512) has a byte-array core, two string overloads that first encode the
 * text as UTF-16 (W) or ASCII (A), and a file overload that streams the file. The string and file
 * forms all return upper-case hex built by ByteArrayToString. For encryption, the passkey
 * overloads derive a 32-byte key and a 16-byte IV from the passkey and the shared _salt, then call
 * the Key/IV overload, which pushes the data through a CryptoStream into a MemoryStream. The
 * string forms add UTF-16 and Base64 on top, so text must be decrypted with the same passkey and
 * salt it was encrypted with.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace CS_Utility_Lib.EZCrypto
{
    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly; every member is
    /// static and the only shared state is the read-only salt.
    /// </summary>
    class Crypto
    {
        #region Hash Functions

        public static byte[] MD5_Hash(byte[] Input)
        {
            // A new hash object is created on each call, so no hashing state carries over from one
            // call to the next.
            System.Security.Cryptography.MD5 MD5 = System.Security.Cryptography.MD5.Create();
            return MD5.ComputeHash(Input);
        }

        public static string MD5_HashW(string Input)
        {
            // Encoding.Unicode is UTF-16 little-endian, two bytes per char, so the W and A forms
            // give different hashes for the same text; for example "A" is hashed as bytes 41 00
            // here but only 41 in MD5_HashA.
            byte[] Data = Encoding.Unicode.GetBytes(Input);
            return ByteArrayToString(MD5_Hash(Data));

        }
        public static string MD5_HashA(string Input)
        {
            // Encoding.ASCII turns each char outside 0-127 into '?' before hashing, so "é" and "ü"
            // produce the same input bytes and the same hash.
            byte[] Data = Encoding.ASCII.GetBytes(Input);
            return ByteArrayToString(MD5_Hash(Data));
        }

        public static string MD5_Hash(FileInfo Input)
        {
            // The file is opened read-only with FileShare.Read and an 8192-byte buffer, so other
            // readers can keep it open; a missing file throws FileNotFoundException here.
            FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            System.Security.Cryptography.MD5 MD5 = System.Security.Cryptography.MD5.Create();
            // ComputeHash(Stream) reads to the end of the stream, so large files are hashed
            // without being loaded into memory all at once.
            string Ret = ByteArrayToString(MD5.ComputeHash(fs));
            fs.Close();

            return Ret;
        }

        #region SHA-1
        /// <summary>
        /// Same pattern as the MD5 group; SHA-1 yields 20 bytes, which become 40 hex chars.
        /// </summary>
        public static byte[] SHA1_Hash(byte[] Input)
        {
            System.Security.Cryptography.SHA1 SHA1 = System.Security.Cryptography.SHA1.Create();
            return SHA1.ComputeHash(Input);
        }

        public static string SHA1_HashW(string Input)
        {
            byte[] Data = Encoding.Unicode.GetBytes(Input);
            return ByteArrayToString(SHA1_Hash(Data));

        }
        public static string SHA1_HashA(string Input)
        {
            byte[] Data = Encoding.ASCII.GetBytes(Input);
            return ByteArrayToString(SHA1_Hash(Data));
        }

        public static string SHA1_Hash(FileInfo Input)
        {
            FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            System.Security.Cryptography.SHA1 SHA1 = System.Security.Cryptography.SHA1.Create();
            string Ret = ByteArrayToString(SHA1.ComputeHash(fs));
            fs.Close();

            return Ret;
        }
        #endregion

        #region SHA-256
        /// <summary>
        /// SHA-256 yields 32 bytes, which become 64 hex chars.
        /// </summary>
        public static byte[] SHA256_Hash(byte[] Input)
        {
            System.Security.Cryptography.SHA256 SHA256 = System.Security.Cryptography.SHA256.Create();
            return SHA256.ComputeHash(Input);
        }

        public static string SHA256_HashW(string Input)
        {
            byte[] Data = Encoding.Unicode.GetBytes(Input);
            return ByteArrayToString(SHA256_Hash(Data));

        }
        public static string SHA256_HashA(string Input)
        {
            byte[] Data = Encoding.ASCII.GetBytes(Input);
            return ByteArrayToString(SHA256_Hash(Data));
        }

        public static string SHA256_Hash(FileInfo Input)
        {
            FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            System.Security.Cryptography.SHA256 SHA256 = System.Security.Cryptography.SHA256.Create();
            string Ret = ByteArrayToString(SHA256.ComputeHash(fs));
            fs.Close();

            return Ret;
        }
        #endregion

        #region SHA-384
        /// <summary>
        /// SHA-384 yields 48 bytes, which become 96 hex chars.
        /// </summary>
        public static byte[] SHA384_Hash(byte[] Input)
        {
            System.Security.Cryptography.SHA384 SHA384 = System.Security.Cryptography.SHA384.Create();
            return SHA384.ComputeHash(Input);
        }

        public static string SHA384_HashW(string Input)
        {
            byte[] Data = Encoding.Unicode.GetBytes(Input);
            return ByteArrayToString(SHA384_Hash(Data));

        }
        public static string SHA384_HashA(string Input)
        {
            byte[] Data = Encoding.ASCII.GetBytes(Input);
            return ByteArrayToString(SHA384_Hash(Data));
        }

        public static string SHA384_Hash(FileInfo Input)
        {
            FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            System.Security.Cryptography.SHA384 SHA384 = System.Security.Cryptography.SHA384.Create();
            string Ret = ByteArrayToString(SHA384.ComputeHash(fs));
            fs.Close();

            return Ret;
        }
        #endregion

        #region SHA-512
        /// <summary>
        /// SHA-512 yields 64 bytes, which become 128 hex chars.
        /// </summary>
        public static byte[] SHA512_Hash(byte[] Input)
        {
            System.Security.Cryptography.SHA512 SHA512 = System.Security.Cryptography.SHA512.Create();
            return SHA512.ComputeHash(Input);
        }

        public static string SHA512_HashW(string Input)
        {
            byte[] Data = Encoding.Unicode.GetBytes(Input);
            return ByteArrayToString(SHA512_Hash(Data));

        }
        public static string SHA512_HashA(string Input)
        {
            byte[] Data = Encoding.ASCII.GetBytes(Input);
            return ByteArrayToString(SHA512_Hash(Data));
        }

        public static string SHA512_Hash(FileInfo Input)
        {
            FileStream fs = new FileStream(Input.FullName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            System.Security.Cryptography.SHA512 SHA512 = System.Security.Cryptography.SHA512.Create();
            string Ret = ByteArrayToString(SHA512.ComputeHash(fs));
            fs.Close();

            return Ret;
        }
        #endregion

        #endregion HashFuntions

        #region Symetric Encryption
        /// <summary>
        /// The result is Base64 text of the cipher bytes, which is the form AES_Decrypt(string,
        /// string) expects.
        /// </summary>
        public static string AES_Encrypt(string clearText, string Passkey)
        {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Passkey, Crypto._salt);
            // Arguments are evaluated left to right, so the first 32 derived bytes become the key
            // and the next 16 the IV; the decrypt overloads repeat this order to regenerate the
            // same pair.
            byte[] encryptedData = Crypto.AES_Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return Convert.ToBase64String(encryptedData);
        }

        public static byte[] AES_Encrypt(byte[] clearData, string Passkey)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Passkey, Crypto._salt);
            // Byte form of the same derivation, with no Base64 step, so its output pairs with
            // AES_Decrypt(byte[], string).
            byte[] encryptedData = Crypto.AES_Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
            return encryptedData;
        }

        public static byte[] AES_Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            // Rijndael.Create defaults to a 128-bit block with CBC and PKCS7 padding; the 32-byte
            // key selects a 256-bit key, and the 16-byte IV matches the block size.
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            // Closing the CryptoStream writes the final padded block into ms. Output is the input
            // rounded up to the next multiple of 16, for example 10 bytes give 16 and 16 bytes
            // give 32.
            cs.Close();
            // MemoryStream.ToArray returns the written bytes even when the stream is already
            // closed, which matters because closing cs can close ms.
            byte[] encryptedData = ms.ToArray();
            ms.Close();
            alg.Clear();
            return encryptedData;
        }

        /// <summary>
        /// Reverses AES_Encrypt(string, string): it Base64-decodes, derives the same key and IV,
        /// decrypts and reads the result as UTF-16. Bad Base64 throws FormatException.
        /// </summary>
        public static string AES_Decrypt(string cipherText, string Passkey)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Passkey, Crypto._salt);
            byte[] decryptedData = Crypto.AES_Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return Encoding.Unicode.GetString(decryptedData);
        }

        public static byte[] AES_Decrypt(byte[] cipherData, string Passkey)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Passkey, Crypto._salt);
            byte[] decryptedData = Crypto.AES_Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
            return decryptedData;
        }

        public static byte[] AES_Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            // The decryptor is also used in write mode: cipher bytes are written in and plaintext
            // collects in ms.
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            // Close processes the last block and strips the padding, so a wrong passkey or damaged
            // data usually surfaces here as a CryptographicException.
            cs.Close();
            byte[] decryptedData = ms.ToArray();
            ms.Close();
            alg.Clear();
            return decryptedData;
        }
        #endregion

        #region Utility
        // Salt placeholder; supply the deployment's salt bytes here.
        private static readonly byte[] _salt = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Helper function to convert a byte[] to a string of Hex bytes.
        /// </summary>
        private static string ByteArrayToString(byte[] arrInput)
        {
            int i;
            // The capacity is only a starting size; the result has two chars per byte, for example
            // {0x0A, 0xFF} becomes "0AFF".
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                // "X2" gives upper-case, zero-padded two-digit hex, so each byte is exactly two
                // chars and every hash of one algorithm has a fixed length.
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
        #endregion
    }
}
