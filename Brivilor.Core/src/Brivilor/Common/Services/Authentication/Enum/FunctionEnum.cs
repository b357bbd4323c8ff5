/*
 * Lists the functions a member can hold, each with a display label in a Text attribute and a fixed
 * stored number, with Autre at 99.
 */
using System.ComponentModel.DataAnnotations;
using Brivilor.Core.Helpers;

namespace Brivilor.Common.Services.Authentication.Enum {

    public enum FunctionEnum  {
        [Text("Dirigeant")]
        Dirigeant = 1,
        [Text("Secrétaire")]
        Secretaire = 2,
        [Text("Partenariat/Communication")]
        PartenariatCommunication = 3,
        [Text("Membre du bureau")]
        MembreDuBureau = 4,
        [Text("Autre")]
        Autre = 99
    }

}
