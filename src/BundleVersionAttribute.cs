/*
 * Version number appended to a class or member name to form its PlayerPrefs or JSON key.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false)]
public class BundleVersionAttribute : Attribute
{
	public readonly int Version;

	public BundleVersionAttribute(int version)
	{
		Version = version;
	}
}
