/*
 * Converts save data through the shared singleton. Asked for a string, it writes XML of the
 * object's runtime type; for any other type it only casts. Reading parses a string as XML of TSave
 * and casts anything else.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Turns save-data objects into what a save holds (XML text when asked for a string) and back.
/// </summary>
public class Serializer
{
	public static readonly Serializer singleton = new Serializer();

	// --------------------------------------------------------------------------------------------------------
	public T GetSerializedData<T>(object data, bool flag = false)
	{
		if(typeof(T) == typeof(string))
		{
			XmlSerializer xmlSerializer = new XmlSerializer(data.GetType());

			using(StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
			{
				xmlSerializer.Serialize(writer, data);
				// A string can't be cast straight to the type parameter T, so it goes through
				// object first.
				return((T)(object)writer.ToString());
			}
		}

		return((T)data);
	}

	// --------------------------------------------------------------------------------------------------------
	public TSave GetDeserializedData<TSave, T>(T data) where TSave : class
	{
		object boxedData = data;
		string text = boxedData as string;

		if(text != null)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(TSave));

			try
			{
				using(StringReader reader = new StringReader(text))
				{
					return(xmlSerializer.Deserialize(reader) as TSave);
				}
			}
			catch(InvalidOperationException)
			{
				// Not the XML of a TSave.
				return(null);
			}
		}

		// A non-string that isn't a TSave gives null rather than throwing.
		return(boxedData as TSave);
	}
}
