/*
 * Models a token response: access token, lifetime, token type, refresh token and scope. It carries
 * a JSON schema string that requires all five and types expires_in as an integer. None supplies a
 * shared instance whose access and refresh tokens are empty strings.
 */
using Brivilor.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brivilor.Core.Models.Authentication;

public class UserToken
{
    [JsonIgnore]
    public static string UserTokenJsonSchema { get; } = @"{
                                              'type': 'object',
                                              'properties': {
                                                'access_token': {
                                                  'type': 'string'
                                                },
                                                'expires_in': {
                                                  'type': 'integer'
                                                },
                                                'token_type': {
                                                  'type': 'string'
                                                },
                                                'refresh_token': {
                                                  'type': 'string'
                                                },
                                                'scope': {
                                                  'type': 'string'
                                                }
                                              },
                                              'required': [
                                                'access_token',
                                                'expires_in',
                                                'token_type',
                                                'refresh_token',
                                                'scope'
                                              ]
                                            }";

    /// <summary>
    /// The underscored names match snake_case keys such as access_token because Newtonsoft.Json
    /// matches property names case-insensitively.
    /// </summary>
    public string? Access_token { get; set; }
    /// <summary>
    /// Expires_in is kept as a string although the schema types it as an integer, so any use of it
    /// as a number of seconds needs parsing.
    /// </summary>
    public string? Expires_in { get; set; }
    public string? Token_type { get; set; }
    public string? Refresh_token { get; set; }

    public string? Scope { get; set; }

    /// <summary>
    /// None is a single static instance, and its properties stay settable. A change made through
    /// one reference is seen by every code path that uses None.
    /// </summary>
    public static UserToken None { get; } = new UserToken()
    {
        Access_token = string.Empty,
        Refresh_token = string.Empty
    };
}
