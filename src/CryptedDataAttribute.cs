/*
 * Marks a stored data class for AES encryption, supplying the salt and password used for key
 * derivation.
 */
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class CryptedDataAttribute : Attribute
{
	public readonly string SaltKey;
	public readonly string Password;

	public CryptedDataAttribute(string saltKey, string password)
	{
		SaltKey = saltKey;
		Password = password;
	}
}
