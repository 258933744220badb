/*
 * Hashing and encryption helpers on System.Security.Cryptography: salted and plain MD5 digests as
 * hex, HMAC-SHA1, random salts and machineKey markup, Triple DES in ECB mode over Base64 text, and
 * AES with key and IV derived by PBKDF2 from a password and salt. The text and serialized-object
 * MD5 routes both end in MD5Encrypt, and AESDecrypt must get the same key and salt strings as
 * AESEncrypt to rebuild the same key and IV. TinyEncrypt turns an integer into a short code, and
 * three HashAlgorithm subclasses give 32-bit FNV-1, FNV-1a and an FNV-1 variant with extra final
 * mixing.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Collections.Generic;

namespace DrasaNia.Framework
{
	public static class EncryptHelper
	{
		static List<char> tinyEncryptList = new List<char>{ '0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
			'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N',
			'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z'
		};

		#region Hash算法
		/// <summary>
		/// Hash算法，用于生成一组Hash值，用于生成salt
		/// </summary>
		/// <returns>Hash值</returns>
		public static string CreatePasswordSalt ()
		{
			// 8 random bytes encode to a 12-character Base64 string.
			byte[] bytes = new byte[8];
			//生成hash值
			RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider ();
			provider.GetBytes (bytes);
			return Convert.ToBase64String (bytes);
		}

		/// <summary>
		/// 带salt的MD5加密
		/// </summary>
		/// <param name="cleanString">要加密的字符串</param>
		/// <param name="salt">salt</param>
		/// <returns>加密后的字符串</returns>
		public static string Encrypt (string cleanString, string salt)
		{
			if (string.IsNullOrEmpty (salt))
				salt = CreatePasswordSalt ();
			// The salt is lowercased and trimmed and the input trimmed, so salt case and
			// surrounding spaces do not change the hash; the bytes are UTF-16.
			byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes (salt.ToLower ().Trim () + cleanString.Trim ());
			byte[] hashedBytes = ((HashAlgorithm)CryptoConfig.CreateFromName ("MD5")).ComputeHash (clearBytes);
			// Uppercase hex pairs joined by hyphens, 47 characters for the 16-byte digest.
			return BitConverter.ToString (hashedBytes);
		}

		/// <summary>
		/// 得到stream的MD5验证码
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string MD5<T> (T data, string encryptKey) where T:IEncryptData
		{
			// Setting the key before serializing makes it part of the hashed bytes, and a
			// reference-type argument keeps the key afterward.
			data.EncryptKey = encryptKey;
			return MD5<T> (data);
		}
		/// <summary>
		/// 得到stream的MD5验证码
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string MD5<T> (T data)
		{
			var bytes = SerializationHelper.Serialize (data);
			return MD5Encrypt (bytes);
		}

		/// <summary>
		/// 得到文本的MD5验证码
		/// </summary>
		/// <param name="text"></param>
		/// <param name="is32bit"></param>
		/// <returns></returns>
		public static string MD5Text (string text, bool is32bit = true)
		{
			var bytes = Encoding.UTF8.GetBytes (text);
			return MD5Encrypt (bytes, is32bit);
		}

		private static string MD5Encrypt (byte[] data, bool is32bit = true)
		{
			var code = new StringBuilder ();
			// The 32 form is all 16 digest bytes as 32 uppercase hex digits; the other takes bytes
			// 4 to 11 and strips BitConverter's hyphens, giving 16 digits.
			if (is32bit) {
				var hash = System.Security.Cryptography.MD5.Create ();
				var hashBytes = hash.ComputeHash (data);
				for (int i = 0; i < hashBytes.Length; i++) {
					code.Append (hashBytes [i].ToString ("X2"));
				}
				return code.ToString ();
			} else {
				var hash = new MD5CryptoServiceProvider ();
				code.Append (BitConverter.ToString (hash.ComputeHash (data), 4, 8));
				return code.Replace ("-", string.Empty).ToString ();
			}
		}


		/// <summary>
		/// HMACSHA1算法 使用指定的ASCII字符串作为密钥计算指定字符串的HMAC-SHA1值
		/// “原字符串”和“密钥”均大小写敏感。
		/// </summary>
		/// <param name="content">被计算的原字符串</param>
		/// <param name="key">计算密钥</param>
		/// <returns>返回计算后的字节数组</returns>
		public static byte[] HMACSHA1 (string content, string key)
		{
			// Key and content pass through ASCII, so characters outside it become '?' and strings
			// differing only there give the same result.
			HMACSHA1 hmacsha1 = new HMACSHA1 (Encoding.ASCII.GetBytes (key));
			CryptoStream cs = new CryptoStream (Stream.Null, hmacsha1, CryptoStreamMode.Write);
			byte[] bytes = Encoding.ASCII.GetBytes (content);
			cs.Write (bytes, 0, bytes.Length);
			// Closing the stream runs the final transform, and only then is Hash set, here to the
			// 20-byte HMAC-SHA1 value.
			cs.Close ();
			return hmacsha1.Hash;
		}

		/// <summary>
		/// 极简加密（将index转为0-9，A-Z（跳过I和O）的组合）
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public static string TinyEncrypt (int index)
		{
			//特例
			if (index == 0)
				return "-";
			
		
			// Positive and negative values give the same code, and int.MinValue makes Math.Abs
			// throw OverflowException.
			index = Math.Abs (index);
			var multiple = tinyEncryptList.Count;
			var balance = 0;
			var sb = new StringBuilder ();
			// Digits come out least significant first, and the last digit is looked up one below
			// its value: 5 gives "4", 34 gives "Z", and 35 leaves remainder 1 then 1, giving "10".
			while (index > multiple) {
				balance = index % multiple;
				sb.Append (tinyEncryptList [balance]);
				index = (index - balance) / multiple;
			}
			sb.Append (tinyEncryptList [index - 1]);
			return sb.ToString ();
		}

		public static string GetMachinekey ()
		{
			// Generate the secret keys, separately for validation and decryption.
			string validationKey = GetRandomKey (64);
			// 64 and 32 random bytes become 128 and 64 hex digits in a machineKey element
			// declaring SHA1 validation and AES decryption.
			string decryptionKey = GetRandomKey (32);

			return ("<machineKey validationKey=\"" + validationKey + "\" " +
			"decryptionKey=\"" + decryptionKey + "\" " +
			"validation=\"SHA1\" decryption=\"AES\"/>");
		}

		static string GetRandomKey (int bytelength)
		{
			int stringlength = bytelength * 2;
			// The array holds bytelength bytes, and each becomes two uppercase hex digits.
			byte[] data = new byte[stringlength / 2];

			// Generate random byte values.
			RNGCryptoServiceProvider rnd = new RNGCryptoServiceProvider ();
			rnd.GetBytes (data);

			// Create a string from the hex values.
			StringBuilder sb = new StringBuilder (stringlength);
			for (int i = 0; i < data.Length; i++) {
				sb.Append (string.Format ("{0:X2}", data [i]));
			}
			return sb.ToString ();
		}

		/// <summary>
		/// 三重DES加密,返回Base64字符串
		/// </summary>
		/// <param name="data"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public static string DES3Encrypt (string data, string key)
		{
			TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider ();

			// The ASCII key bytes must be a valid Triple DES key length, 16 or 24 bytes, or this
			// setter throws; ECB uses no IV, so the key alone reverses the cipher.
			DES.Key = Encoding.ASCII.GetBytes (key);
			DES.Mode = CipherMode.ECB;
			DES.Padding = PaddingMode.PKCS7;

			ICryptoTransform DESEncrypt = DES.CreateEncryptor ();

			byte[] Buffer = Encoding.ASCII.GetBytes (data);
			return Convert.ToBase64String (DESEncrypt.TransformFinalBlock (Buffer, 0, Buffer.Length));
		}

		/// <summary>
		/// 三重DES解密,传入Base64字符串,返回明文字符串
		/// </summary>
		/// <param name="data"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public static string DES3Decrypt (string data, string key)
		{
			TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider ();

			DES.Key = Encoding.ASCII.GetBytes (key);
			DES.Mode = CipherMode.ECB;
			DES.Padding = PaddingMode.PKCS7;

			ICryptoTransform DESEncrypt = DES.CreateDecryptor ();

			string result = string.Empty;
			// Bad Base64, a wrong key or broken padding lands in the catch and yields an empty
			// string; a bad key length throws earlier, outside the try.
			try {
				Byte[] Buffer = Convert.FromBase64String (data);
				result = Encoding.ASCII.GetString (DESEncrypt.TransformFinalBlock (Buffer, 0, Buffer.Length));
			} catch (Exception) {

			}
			return result;
		}

		/// <summary>
		/// AES加密
		/// </summary>
		/// <param name="data"></param>
		/// <param name="keyString"></param>
		/// <param name="saltString"></param>
		/// <returns></returns>
		public static byte[] AESEncrypt (byte[] data, string keyString, string saltString)
		{
			byte[] saltBytes = Encoding.UTF8.GetBytes (saltString);
			System.Security.Cryptography.AesManaged aes = new System.Security.Cryptography.AesManaged ();
			// Rfc2898DeriveBytes needs a salt of at least 8 bytes, so a shorter UTF-8 salt string
			// throws here.
			Rfc2898DeriveBytes pbkdf2Rfc = new Rfc2898DeriveBytes (keyString, saltBytes);
			// For AesManaged these maxima are 128-bit blocks and 256-bit keys, so PBKDF2 yields 32
			// key bytes and then the next 16 for the IV.
			aes.BlockSize = aes.LegalBlockSizes [0].MaxSize;
			aes.KeySize = aes.LegalKeySizes [0].MaxSize;
			aes.Key = pbkdf2Rfc.GetBytes (aes.KeySize / 8);
			aes.IV = pbkdf2Rfc.GetBytes (aes.BlockSize / 8);

			var encryptor = aes.CreateEncryptor ();

			using (var ms = new MemoryStream ()) {
				var cs = new CryptoStream (ms, encryptor, CryptoStreamMode.Write);
				cs.Write (data, 0, data.Length);
				// Close writes the final padded block into ms, so reading ms before it would lose
				// the tail.
				cs.Close ();
				return ms.ToArray ();
			}
		}

		/// <summary>
		/// AES解密
		/// </summary>
		/// <param name="encryptBytes"></param>
		/// <param name="keyString"></param>
		/// <param name="saltString"></param>
		/// <returns></returns>
		public static byte[] AESDecrypt (byte[] encryptBytes, string keyString, string saltString)
		{
			byte[] saltBytes = Encoding.UTF8.GetBytes (saltString);
			System.Security.Cryptography.AesManaged aes = new System.Security.Cryptography.AesManaged ();
			// The derivation matches AESEncrypt step for step, so equal key and salt strings
			// rebuild the same key and IV.
			Rfc2898DeriveBytes pbkdf2Rfc = new Rfc2898DeriveBytes (keyString, saltBytes);
			aes.BlockSize = aes.LegalBlockSizes [0].MaxSize;
			aes.KeySize = aes.LegalKeySizes [0].MaxSize;
			aes.Key = pbkdf2Rfc.GetBytes (aes.KeySize / 8);
			aes.IV = pbkdf2Rfc.GetBytes (aes.BlockSize / 8);

			var encryptor = aes.CreateDecryptor ();

			using (var ms = new MemoryStream ()) {
				var cs = new CryptoStream (ms, encryptor, CryptoStreamMode.Write);
				cs.Write (encryptBytes, 0, encryptBytes.Length);
				// A wrong key or corrupt input normally surfaces here as a CryptographicException
				// while padding is removed.
				cs.Close ();
				return ms.ToArray ();
			}
		}
		#endregion
	}

	/// <summary>
	/// FNV1-32 哈希函数封装
	/// </summary>
	public class FNV1_32 : HashAlgorithm
	{
		/// <summary>
		/// Running 32-bit state, protected so ModifiedFNV1_32 can mix it in HashFinal; uint
		/// arithmetic wraps modulo 2^32.
		/// </summary>
		protected uint hash;

		public FNV1_32 ()
		{
			this.HashSizeValue = 32;
			Initialize ();
		}
		private static readonly uint FNV_prime = 16777619;
		private static readonly uint offset_basis = 2166136261;

		public override void Initialize ()
		{
			hash = offset_basis;
		}

		protected override void HashCore (byte[] array, int ibStart, int cbSize)
		{
			int end = ibStart + cbSize;
			for (int i = ibStart; i < end; i++) {
				// FNV-1 order: multiply by the prime, then XOR in the byte.
				hash = (hash * FNV_prime) ^ array [i];
			}
		}

		protected override byte[] HashFinal ()
		{
			// The byte order follows BitConverter.IsLittleEndian on the running machine.
			return BitConverter.GetBytes (hash);
		}
	}

	/// <summary>
	/// FNV1a-32 哈希函数封装
	/// </summary>
	public class FNV1a_32 : HashAlgorithm
	{
		protected uint hash;

		public FNV1a_32 ()
		{
			this.HashSizeValue = 32;
			Initialize ();
		}
		private static readonly uint FNV_prime = 16777619;
		private static readonly uint offset_basis = 2166136261;

		public override void Initialize ()
		{
			hash = offset_basis;
		}

		protected override void HashCore (byte[] array, int ibStart, int cbSize)
		{
			int end = ibStart + cbSize;
			for (int i = ibStart; i < end; i++) {
				// FNV-1a order: XOR in the byte, then multiply by the prime.
				hash = (hash ^ array [i]) * FNV_prime;
			}
		}

		protected override byte[] HashFinal ()
		{
			return BitConverter.GetBytes (hash);
		}
	}

	/// <summary>
	/// 变种(Modified) FNV1-32 哈希函数封装
	/// </summary>
	public class ModifiedFNV1_32 : FNV1_32
	{
		public ModifiedFNV1_32 ()
		{

		}

		/// <summary>
		/// 增加散列雪崩效果Hash函数，在每个哈希之后添加
		/// </summary>
		/// <returns></returns>
		protected override byte[] HashFinal ()
		{
			// Shift-add and shift-XOR steps spread each input bit across the whole value after the
			// plain FNV-1 loop, changing hash in place.
			hash += hash << (13);
			hash ^= hash >> (7);
			hash += hash << (3);
			hash ^= hash >> (17);
			hash += hash << (5);
			return BitConverter.GetBytes (hash);
		}
	}
}
