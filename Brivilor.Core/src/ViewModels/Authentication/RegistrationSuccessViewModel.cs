/*
 * Adds no members to BaseViewModel beyond a parameterless constructor.
 */
using Brivilor.Core.Bindable;

namespace Brivilor.Core.ViewModels.Authentication
{
    public class RegistrationSuccessViewModel : BaseViewModel
    {
        public RegistrationSuccessViewModel()
        {
        }

    }
}
