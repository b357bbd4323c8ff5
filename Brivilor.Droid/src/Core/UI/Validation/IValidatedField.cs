/*
 * Holds the three messages a validated field can show: for a missing value, an invalid value, or a
 * wrong length.
 */
using Brivilor.Core.Services;
using Brivilor.Core.UI.Binders;
using Brivilor.Droid.Core.Activities;
using Brivilor.Droid.Core.Binders;


namespace Brivilor.Droid.Core.UI.Validation
{
    public interface IValidatedField
    {
        string RequiredMessage { get; set; }

        string InvalidMessage { get; set; }

        string LengthInvalidMessage { get; set; }
    }
}
