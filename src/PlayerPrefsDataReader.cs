/*
 * Fills an existing object from parsed JSON by reflection, setting each versioned field and
 * property whose key is present; absent keys leave the current value. Values are converted by
 * declared type. Lists, dictionaries and arrays are converted element by element, nested
 * IPlayerPrefsData objects through a new reader of their own type, and DateTime, enums, strings
 * and other scalars directly. The member's attributes are passed to every nested conversion, so an
 * EnumStoreTypeAttribute on a list also governs its elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JsonObject;

public class PlayerPrefsDataReader<T> : PlayerPrefsDataHandler<T>
{
	public PlayerPrefsDataReader (T data) : base (data)
	{

	}

	public void ReadFromJson (JsonObject.JSON json)
	{
		string key;
		foreach (var field in _cachedFields)
		{
			key = GetKeyForMember (field);

			if (json.fields.ContainsKey (key))
			{			
				field.SetValue (_data, GetValueForMember (field.FieldType, json [key], field.GetCustomAttributes (false)));
			}
		}

		foreach (var property in _cachedProperties)
		{
			key = GetKeyForMember (property);

			if (json.fields.ContainsKey (key))
			{
				property.SetValue (_data, GetValueForMember (property.PropertyType, json [key], property.GetCustomAttributes (false)),null);
            }

		}
	}

	private object GetValueForMember (Type memberType, object @object, object[] customAttributes)
	{
		// String implements IEnumerable, so it enters the collection branch and is sent back to
		// the scalar path there.
		if (memberType.GetInterfaces ().Contains (typeof(IEnumerable)))
		{
			return GetValueForCollectionMember (memberType, @object, customAttributes);
		}
		else
		{
			return GetValueForNonCollectionMember (memberType, @object, customAttributes);
		}
	}

	private object GetValueForCollectionMember (Type memberType, object @object, object[] customAttributes)
	{
		if (memberType.IsGenericType)
		{
			var genericTypeDefinition = memberType.GetGenericTypeDefinition ();
			if (genericTypeDefinition == typeof(List<>))
			{
				var genericArgument = memberType.GetGenericArguments () [0];
				var listType = typeof(List<>).MakeGenericType (new[]{genericArgument});

				var list = (IList)Activator.CreateInstance (listType);

				// A JSON array arrives as List<object>.
				var tmpList = @object as List<object>;

				foreach (var member in tmpList)
				{
					list.Add (GetValueForMember (genericArgument, member, customAttributes));
				}

				return list;
			}
			else if (genericTypeDefinition == typeof(Dictionary<,>))
			{
				var genericArguments = memberType.GetGenericArguments ();
				var dictType = typeof(Dictionary<,>).MakeGenericType (genericArguments);

				var dict = (IDictionary)Activator.CreateInstance (dictType);

				var tmpList = @object as List<object>;

				// Each entry is a [key, value] array; a one-element entry gives a null value, so
				// [[1,"a"],[2]] becomes {1: "a", 2: null}.
				foreach (var member in tmpList)
				{
					var curPair = member as List<object>;
					var curVal = curPair.Count > 1 ? GetValueForMember (genericArguments [1], curPair [1], customAttributes) : null;
					dict.Add (GetValueForMember (genericArguments [0], curPair [0], customAttributes), curVal);
				}

				return dict;
			}
			else
			{
				// Generic collections other than List and Dictionary are read as null.
				return null;
			}
		}
		else if (memberType == typeof(string))
		{
			return GetValueForNonCollectionMember (memberType, @object, customAttributes);
		}
		else
		{
			var listMemeber = @object as List<Object>;
			// Remaining collection types are treated as arrays of their element type.
			var type = memberType.GetElementType ();
			var listInst = Array.CreateInstance (type, listMemeber.Count);
			for (int i = 0; i < listMemeber.Count; i++)
			{
				listInst.SetValue (GetValueForMember (type, listMemeber [i], customAttributes), i);
			}
			return listInst;
		}
	}

	private object GetValueForNonCollectionMember (Type memberType, object @object, object[] customAttributes)
	{
		if (typeof(IPlayerPrefsData).IsAssignableFrom (memberType))
		{
			object instance = Activator.CreateInstance (memberType);
			Type generic = typeof(PlayerPrefsDataReader<>);
			Type concrete = generic.MakeGenericType (memberType);
			object concreteInstance = Activator.CreateInstance (concrete, instance);

			MethodInfo info = concrete.GetMethod ("ReadFromJson", BindingFlags.Public | BindingFlags.Instance);
			// Nested data is stored as a JSON string and parsed by a reader created for its
			// runtime type.
			info.Invoke (concreteInstance, new object[]{ new JSON (@object as string) });

			return instance;
		}
		else if (memberType == typeof(DateTime))
		{
			// Parsed with DateTime.Parse, which uses the current culture's formats.
			return Convert.ChangeType (DateTime.Parse (@object as string), memberType);
		}
		else if (memberType.IsEnum)
		{
			EnumStoreTypeAttribute enumStoreType = (customAttributes.FirstOrDefault(c => c.GetType() == typeof(EnumStoreTypeAttribute))) as EnumStoreTypeAttribute;
			// Enums default to numeric values unless the member's attribute says Name.
			EnumStoreType storeType = enumStoreType == null ? EnumStoreType.Value : enumStoreType.StoreType;
            
			if (storeType == EnumStoreType.Name)
			{
				object ret = Enum.Parse (memberType, @object as string);
				return Enum.ToObject (memberType, ret);
			}
			else
			{
				return Enum.ToObject (memberType, @object);
			}
		}
		else if (memberType == typeof(string))
		{
			return @object as string;
		}
		else
		{
			// Other scalars use Convert.ChangeType, e.g. a JSON number to int.
			return Convert.ChangeType (@object, memberType);
		}
	}
}
