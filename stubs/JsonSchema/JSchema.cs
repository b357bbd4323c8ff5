// Stand-in for Newtonsoft.Json.Schema.JSchema and its IsValid extension (not to be referenced: licence); NJsonSchema does the validation.
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Schema;

public class JSchema
{
    internal NJsonSchema.JsonSchema Schema { get; }

    internal JSchema(NJsonSchema.JsonSchema schema) => Schema = schema;

    public static JSchema Parse(string json) =>
        // JObject.Parse reads the single-quoted schemas the app writes; NJsonSchema is handed plain JSON.
        new JSchema(NJsonSchema.JsonSchema.FromJsonAsync(JObject.Parse(json).ToString()).GetAwaiter().GetResult());
}

public static class SchemaExtensions
{
    public static bool IsValid(this JToken source, JSchema schema) => schema.Schema.Validate(source).Count == 0;
}
