/*
 * Models an authentication error body with error and error_description strings. It also carries a
 * JSON schema text that requires both keys as strings.
 */
using Brivilor.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brivilor.Core.Models.Authentication;

public class ErrorAuth
{
    /// <summary>
    /// The schema is written as single-quoted JSON. JsonIgnore keeps it out of what an instance
    /// serializes to.
    /// </summary>
    [JsonIgnore]
    public static string ErrorJsonSchema { get; } = @"{
                                          'type': 'object',
                                          'properties': {
                                            'error': {
                                              'type': 'string'
                                            },
                                            'error_description': {
                                              'type': 'string'
                                            }
                                          },
                                          'required': [
                                            'error',
                                            'error_description'
                                          ]
                                        }";

    /// <summary>
    /// The property names match the schema's keys exactly as written, with no mapping attributes.
    /// </summary>
    public string? error { get; set; }
    public string? error_description { get; set; }
}
