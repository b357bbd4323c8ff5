/*
 * Declares two media enums, the broad kind of media and the role of an image, both numbered from
 * 1.
 */
namespace Brivilor.Common.Models.Brivilor.Enum
{
    public enum MediaTypeEnum
    {
        Images = 1,
        Videos = 2,
        Files = 3
    }

    public enum MediaImageTypeEnum
    {
        Profil = 1,
        Logo = 2,
        Background = 3,
        Article = 4,
        Galerie = 5,
        Full = 6
    }
}
