/*
 * Models an error body with a boolean error flag and a message. ErrorJsonSchema generates a fresh
 * JSON schema from this class on each access.
 */
using Brivilor.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Schema.Generation;

namespace Brivilor.Core.Models.Authentication;

public class ErrorAuthExterne
{
    [JsonIgnore]
    public static JSchema ErrorJsonSchema =>
        new JSchemaGenerator()
        .Generate(typeof(ErrorAuthExterne))

        ;
    public bool error { get; set; }
    public string? message { get; set; }
}
