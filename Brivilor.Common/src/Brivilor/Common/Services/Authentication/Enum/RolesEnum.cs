/*
 * User roles, where only user is numbered explicitly; assoc and admin follow as 2 and 3.
 */
namespace Brivilor.Common.Services.Authentication.Enum
{
    public enum RolesEnum
    {
        user = 1,
        assoc,
        admin
    }
}
