/*
 * XORs UTF-8 bytes with a repeating key and Base64-encodes the result; XOR with the same key
 * restores the input, so one private Encode serves both directions. Encode and Decode use Key, a
 * random GUID made once per run, so their output decodes only within that same run.
 */
using System.Text;
using System;

public static class B64X
{
	public static byte[] Key = Guid.NewGuid ().ToByteArray ();

	public static string Encode(string value)
	{
		return Convert.ToBase64String(Encode(System.Text.Encoding.UTF8.GetBytes(value), Key));
	}

	public static string Decode(string value)
	{
		return System.Text.Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Key));
	}

	public static string Encrypt(string value, string key)
	{
		return Convert.ToBase64String(Encode(System.Text.Encoding.UTF8.GetBytes(value), System.Text.Encoding.UTF8.GetBytes(key)));
	}

	public static string Decrypt(string value, string key)
	{
		return System.Text.Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), System.Text.Encoding.UTF8.GetBytes(key)));
	}

	private static byte[] Encode(byte[] bytes, byte[] key)
	{
		var keyIndex = 0;
		for (var i = 0; i < bytes.Length; i++)
		{
			bytes[i] ^= key[keyIndex];
			keyIndex++;
			if (keyIndex == key.Length)
			{
				keyIndex = 0;
			}
		}
		return bytes;
	}
}
