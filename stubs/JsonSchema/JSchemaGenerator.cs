// Stand-in for Newtonsoft.Json.Schema.Generation.JSchemaGenerator (not to be referenced: licence); NJsonSchema builds the schema.
using NJsonSchema.Generation;

namespace Newtonsoft.Json.Schema.Generation;

public class JSchemaGenerator
{
    /// <summary>
    /// Every property is required, with its JSON type, and other properties are allowed.
    /// </summary>
    public JSchema Generate(Type type)
    {
        var schema = NJsonSchema.Generation.JsonSchemaGenerator.FromType(type, new SystemTextJsonSchemaGeneratorSettings());
        schema.AllowAdditionalProperties = true;
        foreach (var name in schema.Properties.Keys)
            schema.RequiredProperties.Add(name);
        return new JSchema(schema);
    }
}
