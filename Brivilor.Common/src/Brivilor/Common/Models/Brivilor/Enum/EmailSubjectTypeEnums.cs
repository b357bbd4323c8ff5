/*
 * Contact-email subject choices, numbered 1 to 8, each carrying a French label through
 * TextAttribute from Brivilor.Core.Helpers. No member has the value 0, so a default value of this
 * type matches no subject.
 */
using Brivilor.Core.Helpers;

namespace Brivilor.Common.Models.Brivilor.Enum
{
    public enum EmailSubjectTypeEnums
    {
        [TextAttribute("Mon activité n'est pas proposée")]
        ActiviteNonProposée = 1,
        [TextAttribute("Je suis une fédération, un groupement d'associations ou de club")]
        Federation = 2,
        [TextAttribute("J'ai une demande concernant mon compte utilisateur")]
        CompteUtilisateur = 3,
        [TextAttribute("J'ai une demande concernant mon compte partenaire")]
        ComptePartenaire = 4,
        [TextAttribute("Je ne trouve pas mon association / ma société")]
        AssociationNonTrouver = 5,
        [TextAttribute("J'ai un problème technique")]
        Technique = 6,
        [TextAttribute("Je souhaite me désinscrire")]
        Desinscription = 7,
        /// <summary>
        /// Autre is the catch-all subject and takes the highest value, 8.
        /// </summary>
        [TextAttribute("Autre")]
        Autre = 8
    }
}
