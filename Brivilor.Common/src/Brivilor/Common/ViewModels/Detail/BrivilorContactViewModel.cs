/*
 * A contact form. Subject and Question are required, by FluentValidation rules registered once in
 * the static constructor. TrySendContact validates them, then sends the message together with the
 * current user's email and name through the email service, logs an event and returns the API
 * response. It returns null when validation fails or the call throws.
 */
using Brivilor.Core;
using Brivilor.Core.Bindable;
using Brivilor.Core.Extensions;
using Brivilor.Core.Validation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Models.Brivilor.Enum;
using Brivilor.Common.Services.GlobalApi;

namespace Brivilor.Common.ViewModels.Detail
{
    public class BrivilorContactViewModel : BaseViewModel
    {
        private IRefitEmailService emailService;

        public EmailSubjectTypeEnums? Subject { get; set; }

        public string Question { get; set; }
        /// <summary>
        /// A static constructor runs once, before the type is first used, so the rules exist before
        /// any instance calls Validate.
        /// </summary>
        static BrivilorContactViewModel() => RegisterValidators();

        public BrivilorContactViewModel(IRefitEmailService emailService)
        {
            this.emailService = emailService;
        }
        public async Task<Refit.ApiResponse<bool>> TrySendContact()
        {
            // Nothing is sent unless both required rules pass.
            if (Validate(true))
            {
                try
                {
                    // A null Subject falls back to Autre, although the required rule normally
                    // ensures one is set.
                    var data = new EmailBrivilor
                    {
                        Subject = Subject ?? EmailSubjectTypeEnums.Autre,
                        Email = App.Current.User.Email,
                        Name = App.Current.User.Name,
                        Message = Question
                    };
                    // The event below is logged whatever status the response carries.
                    var res = await emailService.ContactBrivilor(data);
                    App.Current.LogAppCenter($"[BrivilorContactViewModel][TrySendContact] Send email contact brivilor", new Dictionary<string, string> { { $"IdUser", App.Current.User.Id.ToString() } });
                    return res;
                }
                catch (Exception ex)
                {
                    App.Current.LogError(ex);
                }
            }
            // Null tells the caller that nothing was sent or that the call threw, as opposed to an
            // HTTP error response.
            return null;
        }

        private static void RegisterValidators()
        {
            FluentValidation
            .CreateDescriptor<BrivilorContactViewModel>(descriptor => descriptor

                .AddRules(m => m.Subject).Required("Validation.BrivilorContact.Subject.Required").Descriptor()
                .AddRules(m => m.Question).Required("Validation.BrivilorContact.Question.Required").Descriptor()
            );
        }
        /// <summary>
        /// Clears both fields so the form can be used again.
        /// </summary>
        public void Reset()
        {
            Subject = null;
            Question = null;
        }
    }
}
