namespace Brivilor.Auth.External.Authentication;

public static class Util
{
    public const string CallbackUri = "brivilor";
    public const string CallbackUrl = CallbackUri + "://";
}
