/*
 * Checks the validation rules declared on a form model. A default form passes every rule. Each
 * single bad value reports exactly its own message key. Validating one property after a passing
 * full check turns the form invalid. This class does not use TestApp, so it is not in the "App"
 * collection.
 */
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;
using Xunit;

namespace Brivilor.Tests;

public class CoreValidationTests
{
    /// <summary>
    /// Each default value passes its rule, so each theory case breaks exactly one field and expects
    /// exactly one error.
    /// </summary>
    public class Form : BaseModel
    {
        /// <summary>
        /// The static constructor registers the rule descriptor once for the type, before any
        /// instance is validated.
        /// </summary>
        static Form()
        {
            FluentValidation.CreateDescriptor<Form>(d =>
            {
                d.AddRules(m => m.Name).Required("Name.Required").Length(2, 10, "Name.Length");
                d.AddRules(m => m.Email).Email("Email.Format");
                d.AddRules(m => m.Password).Password("Password.Invalid");
                // Compare checks Confirm against the current value of Password.
                d.AddRules(m => m.Confirm).Compare(m => m.Password, "Confirm.Compare");
                d.AddRules(m => m.ZipCode).ZipCode("Zip.Format");
                d.AddRules(m => m.Phone).Phone("Phone.Format");
            });
        }

        public string Name { get; set; } = "Léa";
        public string Email { get; set; } = "lea@example.org";
        public string Password { get; set; } = "Secret1!";
        public string Confirm { get; set; } = "Secret1!";
        public string ZipCode { get; set; } = "75011";
        public string Phone { get; set; } = "06 12 34 56 78";
    }

    [Fact]
    public void ValidFormHasNoError()
    {
        var form = new Form();
        Assert.True(form.Validate());
        Assert.Empty(form.GetValidationErrors());
    }

    [Theory]
    [InlineData("Required", "Name.Required")]
    [InlineData("Length", "Name.Length")]
    [InlineData("Email", "Email.Format")]
    [InlineData("EmailInText", "Email.Format")]
    [InlineData("Password", "Password.Invalid")]
    [InlineData("Compare", "Confirm.Compare")]
    [InlineData("Regex", "Zip.Format")]
    [InlineData("Phone", "Phone.Format")]
    [InlineData("PhoneLength", "Phone.Format")]
    public void InvalidValueReportsItsMessage(string rule, string message)
    {
        var form = new Form();
        switch (rule)
        {
            // A value made only of spaces counts as empty for Required.
            case "Required": form.Name = "  "; break;
            // "Maximilienne" has 12 characters, above the maximum of 10.
            case "Length": form.Name = "Maximilienne"; break;
            case "Email": form.Email = "lea.example.org"; break;
            // An address wrapped in a display name is rejected, so the whole value must be the
            // address.
            case "EmailInText": form.Email = "Léa <lea@example.org>"; break;
            // Both fields change together so that Compare still passes and only the password rule
            // fails.
            case "Password": form.Password = form.Confirm = "secret1"; break;
            case "Compare": form.Confirm = "Secret2!"; break;
            // Five digits and still rejected, so the zip rule checks more than the count of
            // digits.
            case "Regex": form.ZipCode = "99000"; break;
            // Dashes are rejected, while the default's spaces are accepted.
            case "Phone": form.Phone = "06-12-34-56-78"; break;
            case "PhoneLength": form.Phone = "0612"; break;
        }

        Assert.False(form.Validate());
        Assert.Equal(message, Assert.Single(form.GetValidationErrors()).Error);
    }

    [Fact]
    public void AFieldValidatedAloneAfterTheFormMakesItInvalid()
    {
        var form = new Form();
        Assert.True(form.Validate());
        // Validating one property with a bad value marks the form as having errors, even though
        // the full check just before passed.
        form.ValidateProperty(m => m.Email, "lea.example.org");
        Assert.True(form.HasErrors);
    }
}
