/*
 * Holds one data object of type T, persisted as a single PlayerPrefs string keyed by the type name
 * plus its BundleVersionAttribute version. Construction loads the stored value if the key exists
 * and otherwise saves the defaults, so the key exists afterward. Types marked with
 * CryptedDataAttribute are stored as a fresh 16-character IV followed by the AES Base64
 * ciphertext.
 */
using System;
using UnityEngine;
using System.Linq;
using JsonObject;
using System.Reflection;

public class PlayerPrefsDataHolder<T> where T : new()
{
	private const int IV_KEY_LENGTH = 16;

	public T Data;

	private Type _cachedType;

	private string _keyName;

	private bool _isCrypted;
	
	private System.Security.Cryptography.RandomNumberGenerator _random = System.Security.Cryptography.RandomNumberGenerator.Create();

	public PlayerPrefsDataHolder ()
	{
		_cachedType = typeof (T);
		
		Data = new T();

		// T must carry BundleVersionAttribute; changing the version yields a new key, so data
		// saved under the old version is not read.
		int version = ((_cachedType.GetCustomAttributes (typeof(BundleVersionAttribute), false) [0]) as BundleVersionAttribute).Version;
		_keyName = _cachedType.Name + version;

		_isCrypted = _cachedType.GetCustomAttributes (typeof(CryptedDataAttribute), false).Length > 0;

		if (PlayerPrefs.HasKey (_keyName))
		{
			ReadData ();
		}
		else
		{
			WriteData ();
		}
	}

	public virtual void WriteData ()
	{
		PlayerPrefsDataWriter<T> writer = new PlayerPrefsDataWriter<T> (Data);
		if (!_isCrypted) 
		{
			PlayerPrefs.SetString (_keyName, writer.GetSerializedJson ());
		}
		else
		{
			CryptedDataAttribute cryptStuff = (_cachedType.GetCustomAttributes (typeof(CryptedDataAttribute), false)[0]) as CryptedDataAttribute;
			// A new IV is made on every write; its characters are single-byte in UTF-8, giving the
			// 16 bytes AES needs.
			string ivKey = GetRandomString(IV_KEY_LENGTH);
				
			string result = AES.Encrypt(writer.GetSerializedJson(), cryptStuff.Password, cryptStuff.SaltKey, ivKey);
			PlayerPrefs.SetString (_keyName, ivKey + result);
		}
	}

	private void ReadData ()
	{
		PlayerPrefsDataReader<T> reader = new PlayerPrefsDataReader<T> (Data);
		
		string data = PlayerPrefs.GetString (_keyName);
		if (!_isCrypted)
		{
			reader.ReadFromJson (new JSON (data));
		}
		else
		{
			// The first 16 characters are the IV written by WriteData; the rest is Base64
			// ciphertext.
			string ivKey = data.Substring(0, IV_KEY_LENGTH);
			data = data.Substring(IV_KEY_LENGTH);
			CryptedDataAttribute cryptStuff = (_cachedType.GetCustomAttributes (typeof(CryptedDataAttribute), false)[0]) as CryptedDataAttribute;
			string result = AES.Decrypt(data, cryptStuff.Password, cryptStuff.SaltKey, ivKey);
			
			reader.ReadFromJson (new JSON (result));
		}
	}
	
	private string GetRandomString(int length)
	{
		const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789~{}@|abcdrfghijklmnopqrstuvwxyz";
		byte[] randomBytes = new byte[Math.Max(length, 0)];
		_random.GetBytes(randomBytes);
	    // Each random byte picks a character by its value modulo the alphabet length.
	    return new string(randomBytes.Select(b => chars[b % chars.Length]).ToArray());
	}

}
