/*
 * Declares a two-value civility enum and a function enum whose members carry French labels through
 * the Text attribute from Brivilor.Core.Helpers.
 */
namespace Brivilor.Common.Services.Authentication.Enum
{
    public enum CiviliteEnum
    {
        Monsieur = 1,
        Madame = 2
    }

    public enum FunctionEnum
    {
        [Brivilor.Core.Helpers.Text("Dirigeant")]
        Dirigeant = 1,
        [Brivilor.Core.Helpers.Text("Secrétaire")]
        Secretaire = 2,
        [Brivilor.Core.Helpers.Text("Partenariat/Communication")]
        PartenariatCommunication = 3,
        [Brivilor.Core.Helpers.Text("Membre du bureau")]
        MembreDuBureau = 4,
        /// <summary>
        /// Autre is numbered 99, so the values 5 to 98 are unused.
        /// </summary>
        [Brivilor.Core.Helpers.Text("Autre")]
        Autre = 99
    }
}
