/*
 * Contract for a signed-in user: id, login, names, email and phone with their confirmation flags,
 * optional birthdate and picture id, Idp and Amr values, and role names.
 */
using System;
using System.Collections.Generic;

namespace Brivilor.Core.Models.Authentication {
    public interface IUser {
        Guid Id { get; set; }
        string Login { get; set; }
        string Email { get; set; }
        bool EmailConfirmed { get; set; }
        string PhoneNumber { get; set; }
        bool PhoneNumberConfirmed { get; set; }
        string FamilyName { get; set; }
        string GivenName { get; set; }
        string Name { get; set; }
        string Idp { get; set; }
        List<string> Amr { get; set; }
        string Gender { get; set; }
        DateTime? Birthdate { get; set; }
        /// <summary>
        /// Picture holds a Guid identifier, not image data.
        /// </summary>
        Guid? Picture { get; set; }
        IEnumerable<string> Roles { get; set; }
    }
}
