/*
 * Registration outcomes: Success and AlreadyRegistered are below 500, and the three failures are
 * 500 or above.
 */
namespace Brivilor.Core.ViewModels.Authentication
{
    public enum RegisterMemberResult
    {
        Success = 200,
        AlreadyRegistered = 210,
        Error = 500,
        Invalid = 501,
        NotConnected = 502
    }
}
