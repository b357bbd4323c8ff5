/*
 * Settings objects for an authentication provider: provider, endpoints and scope are single
 * strings, while redirect URL and client ID each hold separate Android and iOS values.
 */
namespace Brivilor.Auth.External.Configurations;

public class AuthConfiguration
{
    public string Provider { get; set; }
    public string AuthorizeUrl { get; set; }
    public string AccessTokenUrl { get; set; }
    public PlatformConfiguration RedirectUrl { get; set; }
    public bool IsUsingNativeUI { get; set; }
    public PlatformConfiguration ClientId { get; set; }
    public string Scope { get; set; }
}

public class PlatformConfiguration
{
    public string Android { get; set; }
    public string Ios { get; set; }
}
