/*
 * Chooses whether an enum member is read back from its name or its numeric value.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class EnumStoreTypeAttribute : Attribute 
{
	public readonly EnumStoreType StoreType;

	public EnumStoreTypeAttribute(EnumStoreType storeType) 
	{
		StoreType = storeType;
	}
}
