using Brivilor.Core.Configurations;

namespace Brivilor.XamarinCore.Configurations;

/// <summary>
/// Settings section "GateAwayConfiguration": the API gateway.
/// </summary>
public class GateAwayConfiguration : BaseWebappConfiguration
{
}
