/*
 * Edits an address in two steps. Initialize copies an Address's name, first line, zip code and
 * city into bindable properties, and after validation ApplyTo writes those four values back onto
 * an Address.
 */
using Brivilor.Common.Models.Brivilor;
using Brivilor.Core.Bindable;
using Brivilor.Core.Validation;
using System.Threading.Tasks;

namespace Brivilor.Common.ViewModels;

public class EditAddressViewModel : BaseViewModel
{
    static EditAddressViewModel()
    {
        RegisterValidators();
    }

    public string Name { set; get; }
    public string Address { get; set; }
    public string ZipCode { get; set; }
    public string City { get; set; }

    public Task Initialize(Address? address)
    {
        // A null address sets all four fields to null, which gives an empty form.
        Name = address?.Name;
        Address = address?.Address_1;
        ZipCode = address?.Zip_Code;
        City = address?.City;
        return Task.CompletedTask;
    }

    private static void RegisterValidators()
    {
        FluentValidation.CreateDescriptor<EditAddressViewModel>(descriptor =>
        {
            // Name and City must be present and ZipCode must pass the ZipCode rule; the Address
            // line has no rule and may be left empty.
            descriptor
                .AddRules(m => m.Name)
                .Required("Validation.Address.Name.Required")

                .AddRules(m => m.City)
                .Required("Validation.Address.City.Required")

                .AddRules(m => m.ZipCode)
                .ZipCode("Validation.Address.ZipCode.Invalid");
        });
    }

    /// <summary>
    /// Mutates and returns the same instance, overwriting all four fields even with null or empty
    /// values and leaving the address's other members as they were.
    /// </summary>
    public Address ApplyTo(Address address)
    {
        address.Name = Name;
        address.Address_1 = Address;
        address.Zip_Code = ZipCode;
        address.City = City;
        return address;
    }
}
