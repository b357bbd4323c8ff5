using Brivilor.Core.Configurations;

namespace Brivilor.XamarinCore.Configurations;

/// <summary>
/// Settings section "AuthenticationConfiguration": the identity server and this app's client id.
/// </summary>
public class AuthenticationConfiguration : BaseWebappConfiguration
{
    public string ClientId { get; set; }
}
