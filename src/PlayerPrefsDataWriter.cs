/*
 * Turns an object into a JSON string by reflection, walking the fields and properties that its
 * base handler caches and skipping null ones. GetJsonObjectForMember sends IEnumerable types down
 * the collection path, which recurses per element or per dictionary pair, and sends everything
 * else down the scalar path. A member whose type implements IPlayerPrefsData is written by a
 * PlayerPrefsDataWriter built for that type, so nested data ends up as its own serialized string.
 * Enums become integers unless the member's EnumStoreTypeAttribute asks for names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public partial class PlayerPrefsDataWriter<T> : PlayerPrefsDataHandler<T>
{
    public PlayerPrefsDataWriter( T data ) : base( data )
    {
    }

    public string GetSerializedJson()
    {
        var json = new JsonObject.JSON();
        object value;
        foreach ( var field in this._cachedFields )
        {
            value = field.GetValue( this._data );
            if ( value != null )
            {
                json.fields.Add( this.GetKeyForMember( field ), this.GetJsonObjectForMember( field.FieldType, value, field.GetCustomAttributes( false ) ) );
            }
        }
        foreach ( var property in this._cachedProperties )
        {
            value = property.GetValue( this._data, null );
            if ( value != null )
            {
                json.fields.Add( this.GetKeyForMember( property ), this.GetJsonObjectForMember( property.PropertyType, value, property.GetCustomAttributes( false ) ) );
            }
        }
        return json.serialized;
    }

    private object GetJsonObjectForMember( Type memberType, object value, object[] customAttributes )
    {
        // Decides by the declared member type, not by the runtime type of the value. String also
        // implements IEnumerable, which is why the collection path checks for it first.
        if ( memberType.GetInterfaces().Contains( typeof( System.Collections.IEnumerable ) ) )
        {
            return this.GetJsonObjectForCollectionMember( memberType, value, customAttributes );
        }
        return this.GetJsonObjectForNonCollectionMember( memberType, value, customAttributes );
    }

    /// <summary>
    /// Mirrors PlayerPrefsDataReader: lists and arrays become JSON lists (null items stay null),
    /// dictionaries a list of [key, value] pairs, and strings stay scalars. Other generic
    /// collections give null.
    /// </summary>
    private object GetJsonObjectForCollectionMember( Type memberType, object value, object[] customAttributes )
    {
        if ( memberType == typeof( string ) )
        {
            return this.GetJsonObjectForNonCollectionMember( memberType, value, customAttributes );
        }
        var jsonList = new List<object>();
        if ( memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof( Dictionary<,> ) )
        {
            // The key and value types are known only at runtime, so the generic
            // IterateOverDictionary is looked up by its name and closed over them. Renaming that
            // method breaks this call.
            var iterate = typeof( PlayerPrefsDataWriter<T> ).GetMethod( "IterateOverDictionary", BindingFlags.NonPublic | BindingFlags.Instance );
            iterate.MakeGenericMethod( memberType.GetGenericArguments() ).Invoke( this, new object[] { value, customAttributes, jsonList } );
            return jsonList;
        }
        // The element type comes from an array or from a List<>. For example, an int[] holding 1
        // and 2 becomes the list [1, 2], and each element is passed on with the member's
        // attributes.
        var elementType = memberType.IsArray ? memberType.GetElementType() : memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof( List<> ) ? memberType.GetGenericArguments()[0] : null;
        if ( elementType == null )
        {
            return null;
        }
        foreach ( var member in (System.Collections.IEnumerable)value )
        {
            jsonList.Add( member == null ? null : this.GetJsonObjectForMember( elementType, member, customAttributes ) );
        }
        return jsonList;
    }

    private void IterateOverDictionary<TKey, TValue>( System.Collections.Generic.IDictionary<TKey, TValue> data, object[] customAttributes, List<object> jsonList )
    {
        List<object> jsonKeyValue;
        foreach ( var pair in data )
        {
            jsonKeyValue = new List<object>();
            // A null key is logged, but the pair is still written. A null value gives a one-item
            // [key] list instead of [key, value].
            if ( pair.Key == null )
            {
                UnityEngine.Debug.LogException( new Exception( "PlayerPrefsDataWriter<" + typeof( T ) + ">.IterateOverDictionary: Null key in dictionary" ) );
            }
            jsonKeyValue.Add( this.GetJsonObjectForMember( typeof( TKey ), pair.Key, customAttributes ) );
            if ( pair.Value != null )
            {
                jsonKeyValue.Add( this.GetJsonObjectForMember( typeof( TValue ), pair.Value, customAttributes ) );
            }
            jsonList.Add( jsonKeyValue );
        }
    }

    private object GetJsonObjectForNonCollectionMember( Type memberType, object value, object[] customAttributes )
    {
        // The nested writer is built for the declared member type, and its GetSerializedJson
        // result, a string, is returned as this member's value.
        if ( typeof( IPlayerPrefsData ).IsAssignableFrom( memberType ) )
        {
            var otherGenericPlayerPrefsDataWriter = typeof( PlayerPrefsDataWriter<> ).MakeGenericType( new Type[] { memberType } );
            var otherGenericPlayerPrefsDataWriterInstance = Activator.CreateInstance( otherGenericPlayerPrefsDataWriter, value );
            var method = otherGenericPlayerPrefsDataWriter.GetMethod( "GetSerializedJson", BindingFlags.Public | BindingFlags.Instance );
            method.Invoke( otherGenericPlayerPrefsDataWriterInstance, null );
            return (method.Invoke( otherGenericPlayerPrefsDataWriterInstance, null ));
        }
        if ( memberType.IsEnum )
        {
            // The attribute is looked up among the member's own attributes. These are also passed
            // down to collection elements, so a single attribute on a list of enums covers every
            // element.
            var enumStoreType = customAttributes.FirstOrDefault( c => c.GetType() == typeof( EnumStoreTypeAttribute ) ) as EnumStoreTypeAttribute;
            var storeType = enumStoreType == null ? EnumStoreType.Value : enumStoreType.StoreType;
            if ( storeType == EnumStoreType.Name )
            {
                return value;
            }
            // Goes through the name to get the enum object, then converts it to its integer, so a
            // member whose underlying value is 3 is written as 3.
            var enumValue = Enum.Parse( memberType, Convert.ToString( value ) );
            return Convert.ToInt32( enumValue );
        }
        return value;
    }
}
