/*
 * Extension methods that turn any object into an XML string and back using XmlSerializer for type
 * T, logging the text each way. Deserialize casts the result, so T must match the type that was
 * serialized.
 */
using Assets.Scripts.Controllers;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class Serialization
{
    public static string Serialize<T>(this T toSerialize)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        StringWriter textWriter = new StringWriter();

        xmlSerializer.Serialize(textWriter, toSerialize);
        Debug.Log("Serialization : " + textWriter);
        return textWriter.ToString();
    }

    public static T Deserialize<T>(this string toDeserialize)
    {
        Debug.Log("Serialization : " + toDeserialize);
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        StringReader textReader = new StringReader(toDeserialize);

        return (T)xmlSerializer.Deserialize(textReader);
    }
}
