/*
 * Sends a contact message from the signed-in user to a partner entity's address, with fluent
 * validation rules requiring both the partner and the question text. TrySendContact builds the
 * email from App.Current.User, Asso and Question, sends it, records an analytics event and returns
 * the API response. Reset clears the question for a new message.
 */
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;
using Brivilor.Common.Models.Brivilor;

using Refit;

namespace Brivilor.Common.ViewModels.Detail
{
    public class ContactDetailViewModel : BaseViewModel
    {
        private IRefitEmailService emailService;

        public Entite Asso { get; set; }
        public string Question { get; set; }

        /// <summary>
        /// A static constructor runs once, before the type is first used, so the validation
        /// descriptor is registered a single time however many instances are created.
        /// </summary>
        static ContactDetailViewModel()
        {
            RegisterValidators();
        }
        public ContactDetailViewModel(IRefitEmailService emailService)
        {
            this.emailService = emailService;
        }

        public async Task<ApiResponse<bool>> TrySendContact()
        {
            try
            {
                var email = new EmailContact()
                {
                    Email = App.Current.User.Email,
                    Name = App.Current.User.Name,
                    EmailPartner = Asso?.Profil?.Email,
                    NamePartner = Asso?.Name,
                    Message = Question
                };

                var result = await emailService.ContactAsso(email);

                App.Current.LogAppCenter("[ContactDetailViewModel][TrySendContact] Send email contact Partenaire", new Dictionary<string, string>{
                    { "IdAsso", Asso?.Id.ToString() },
                    { "NameAsso", Asso?.Name }
                });

                return result;
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex);
            }
            // Reached only after an exception, such as a missing current user or a failed send.
            // Callers must treat null as a failure that is distinct from an unsuccessful
            // ApiResponse.
            return null;
        }

        static void RegisterValidators()
        {
            FluentValidation
                .CreateDescriptor<ContactDetailViewModel>(descriptor =>
                {
                    descriptor
                        .AddRules(m => m.Asso)
                            .Required("Validation.ContactDetail.Asso.Required")
                        .Descriptor()
                        .AddRules(m => m.Question)
                            .Required("Validation.ContactDetail.Question.Required")
                        .Descriptor();
                });
        }
        public void Reset()
        {
            Question = null;
        }
    }
}
