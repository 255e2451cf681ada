/*
 * Wraps XmlSerializer, using the runtime type of a given object, to read and write indented XML,
 * and lists every type of every loaded assembly.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;

public static class XMLUtil 
{
	public static object Deserialize(string data, object xmlObject)
	{
		// Drops each character before the first '<'. An empty string, or one with no '<', runs out
		// and indexing throws.
		while (data[0] != '<')
		{
			data = data.Substring(1);
		}
		
		TextReader reader = new StringReader(data);
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		// DTDs are refused and no resolver is set, so no external entities are fetched.
		readerSettings.DtdProcessing = DtdProcessing.Prohibit;
		readerSettings.XmlResolver = null;
		// xmlObject only supplies the type; its contents are not read.
		XmlSerializer xml = new XmlSerializer(xmlObject.GetType());
		using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
		{
			return xml.Deserialize(xmlReader);
		}
	}
	
	public static string Serialize(object xmlObject)
	{
		XmlWriterSettings xmlSettings = new XmlWriterSettings();
		xmlSettings.IndentChars = "\t";
		xmlSettings.Indent = true;
		XmlAttributeOverrides xmlOverrides = new XmlAttributeOverrides();
		
		using (StringWriter textWriter = new StringWriter())
		using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, xmlSettings))
		{
			XmlSerializer xmlSerializer = new XmlSerializer(xmlObject.GetType(), xmlOverrides);
			xmlSerializer.Serialize(xmlWriter, xmlObject);
			
			return textWriter.ToString();
		}
	}
	
	public static IEnumerable<Type> GetTypes() 
	{
		// Lazy iterator, so assemblies are read only as the caller enumerates.
		var assemblies = AppDomain.CurrentDomain.GetAssemblies();
		foreach (var assembly in assemblies) 
		{
			var types = assembly.GetTypes();
			foreach (var type in types) 
			{
				yield return type;
			}
		}
	}
}
