/*
 * Encrypts bytes or strings with AES in CBC mode under a key derived from a password and salt, and
 * returns Base64; Decrypt turns such Base64 back into a UTF-8 string. Encryption pads with zero
 * bytes while decryption uses no padding and then trims trailing NUL characters, so plaintext that
 * itself ends in NULs comes back without them.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class AES 
{
	// 256 / 192 / 128
	public static int KeyLength = 128;

	public static string Encrypt(byte[] value, string password, string saltKey, string ivKey)
	{
		var derivedBytes = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(saltKey));
		byte[] keyBytes = derivedBytes.GetBytes(KeyLength/8);
		RijndaelManaged symmetricKey = new RijndaelManaged {Mode = CipherMode.CBC, Padding = PaddingMode.Zeros};
		// The IV is the UTF-8 bytes of ivKey, which must come to 16 bytes, the block size of the
		// default Rijndael configuration.
		ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.UTF8.GetBytes(ivKey));		
		using (MemoryStream memoryStream = new MemoryStream()) 
		{
			using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
			{
				cryptoStream.Write(value, 0, value.Length);
				cryptoStream.FlushFinalBlock();
				cryptoStream.Close();
				memoryStream.Close();
				// MemoryStream.ToArray still works after Close, so the ciphertext is read here
				// once the final block has been flushed and both streams are closed.
				return Convert.ToBase64String(memoryStream.ToArray());
			}
		}
	}

	public static string Encrypt(string value, string password, string saltKey, string ivKey)
	{
		return Encrypt(Encoding.UTF8.GetBytes(value), password, saltKey, ivKey);
	}

	public static string Decrypt(string value, string password, string saltKey, string ivKey)
	{
		byte[] cipherTextBytes = Convert.FromBase64String(value);
		var derivedBytes = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(saltKey));
		byte[] keyBytes = derivedBytes.GetBytes(KeyLength/8);
		RijndaelManaged symmetricKey = new RijndaelManaged {Mode = CipherMode.CBC, Padding = PaddingMode.None};
		ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.UTF8.GetBytes(ivKey));		
		using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes)) 
		{
			using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
			{
				byte[] plainTextBytes = new byte[cipherTextBytes.Length];
				int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
				memoryStream.Close();
				cryptoStream.Close();
				return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
			}
		}
	}
}
