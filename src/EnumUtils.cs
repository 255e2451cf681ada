using System;
using UnityEngine;

public static class EnumUtils {
	/// <summary>
	/// Throws for any non-enum type; the struct and IConvertible constraints alone also allow
	/// primitives.
	/// </summary>
	public static Array Values<T>() where T : struct, IConvertible {
		if (typeof(T).IsEnum) {
			return Enum.GetValues(typeof(T));
		}
		else {
			Debug.LogError(typeof(T) + " is not an enum");
			throw new Exception("EnumUtils.Values<T> MUST have an enum as template, not a \"" + typeof(T) + "\" type.");
		}
	}
	
	/*
	Will log & throw errors out if the passed type is not an enum.
	Otherwise parses the value with the first value of the enum as the default.
	*/
	public static T Parse<T>(string value, bool safe = true) where T : struct, IConvertible {
		if (typeof(T).IsEnum) {
			// The default is the first value returned by Enum.GetValues, which orders by
			// underlying value, not declaration order.
			T Default = (T)Values<T>().GetValue(0);
			// Calls a three-argument overload that takes a default and the safe flag.
			return Parse<T>(value, Default, safe);
		}
		else {
			Debug.LogError(typeof(T) + " is not an enum");
			throw new Exception("EnumUtils.Parse<T> MUST have an enum as template, not a \"" + typeof(T) + "\" type.");
		}
	}
	
	/*
	With safe set, a value that is not a name of T gives the default instead of an exception.
	*/
	public static T Parse<T>(string value, T defaultValue, bool safe) where T : struct, IConvertible {
		if (!safe) {
			return (T)Enum.Parse(typeof(T), value);
		}
		T result;
		return Enum.TryParse<T>(value, out result) ? result : defaultValue;
	}
}
