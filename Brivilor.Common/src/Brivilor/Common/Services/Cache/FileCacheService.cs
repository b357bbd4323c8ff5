/*
 * Empty class kept only as an obsolete marker, with no cache logic.
 */
namespace Brivilor.Common.Services.Cache;
[Obsolete("Use SqlLiteCacheService instead, This service not implemented async method")]
public class FileCacheService
{
}
