/*
 * Price plan kinds numbered 1 to 8, each with a French label through TextAttribute, and a separate
 * three-value enum for access fees on a schedule.
 */
using Brivilor.Core.Helpers;

namespace Brivilor.Common.Models.Brivilor.Enum
{
    public enum PriceTypeEnum
    {
        [TextAttribute("Abonnement annuel")]
        AboAnne = 1,
        [TextAttribute("Abonnement trimestriel")]
        AboTri = 2,
        [TextAttribute("Abonnement mensuel")]
        AboMens = 3,
        [TextAttribute("La séance")]
        Sceance = 4,
        [TextAttribute("Pack de séances")]
        PackSceance = 5,
        [TextAttribute("Le stage")]
        Stage = 6,
        [TextAttribute("Adhésion annuelle")]
        AdhesionAnnuelle = 7,
        [TextAttribute("Essai gratuit")]
        Gratuit = 8,
    }


    /// <summary>
    /// Values start at 1, so a default value of this type is 0 and matches no named member.
    /// </summary>
    public enum SchedulePriceTypeEnum
    {
        // Gratuit
        Free = 1,
        // Payant
        Taxe = 2,
        // La gratuité des frais d'accès est en discrétion de la structure
        AtDiscretion = 3,
    }
}
