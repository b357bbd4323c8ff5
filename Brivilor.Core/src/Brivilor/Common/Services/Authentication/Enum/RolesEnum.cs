/*
 * User roles, numbered from 1, so zero matches no role.
 */
namespace Brivilor.Common.Services.Authentication.Enum {

    public enum RolesEnum  {
        user = 1,
        assoc = 2,
        admin = 3
    }

}
