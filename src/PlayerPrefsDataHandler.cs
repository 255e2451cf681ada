/*
 * Shared base for classes that map an object's members to JSON keys. The constructor caches every
 * instance field and property, public or not, of the object's runtime type that carries
 * BundleVersionAttribute. A member's key is its name plus its version, so field Coins with version
 * 2 maps to "Coins2".
 */
using System;
using System.Linq;
using System.Reflection;

public abstract class PlayerPrefsDataHandler<T>
{
	protected T _data;

	protected FieldInfo[] _cachedFields;
	protected PropertyInfo[] _cachedProperties;

	public PlayerPrefsDataHandler (T data)
	{
		_data = data;

		Type type = data.GetType ();
		
		_cachedFields = type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList().FindAll (
						                c => c.GetCustomAttributes (typeof(BundleVersionAttribute), false).Length > 0)
						                .ToArray ();
		_cachedProperties = type.GetProperties (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList ().FindAll(
						                c => c.GetCustomAttributes (typeof(BundleVersionAttribute), false).Length > 0)
						                .ToArray ();
	}

	protected string GetKeyForMember (MemberInfo memberInfo)
	{
		return memberInfo.Name + ((memberInfo.GetCustomAttributes (typeof(BundleVersionAttribute), false) [0]) as BundleVersionAttribute).Version;
	}

}
