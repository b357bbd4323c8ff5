using System.Collections;

namespace Brivilor.Common.Services.Cache;

/// <summary>
/// Arrays under PreserveReferencesHandling.All: written and read back through a List of the same
/// elements, which Json.NET can rebuild from its {"$id", "$values"} form where an array cannot be.
/// </summary>
public class ArrayReferencePreservngConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType.IsArray && objectType.GetArrayRank() == 1;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var listType = typeof(List<>).MakeGenericType(value.GetType().GetElementType());
        serializer.Serialize(writer, Activator.CreateInstance(listType, value));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;

        var elementType = objectType.GetElementType();
        var list = (IList)serializer.Deserialize(reader, typeof(List<>).MakeGenericType(elementType));
        var array = Array.CreateInstance(elementType, list.Count);
        list.CopyTo(array, 0);
        return array;
    }
}
