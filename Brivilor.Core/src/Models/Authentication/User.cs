/*
 * Maps a user profile written with claim-style JSON keys (sub, email_verified, given_name, role
 * and others) onto typed properties through JsonProperty attributes.
 */
using System;
using System.Collections.Generic;
using Brivilor.Core.Services;

namespace Brivilor.Core.Models.Authentication;

public class User : IUser
{
    public User() { }

    /// <summary>
    /// Id is read from sub and must parse as a Guid.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("sub")]
    public Guid Id { get; set; }
    /// <summary>
    /// Login has no JsonProperty, so it is read from a key named Login, which Newtonsoft.Json
    /// matches case-insensitively.
    /// </summary>
    public string? Login { get; set; }
    [Newtonsoft.Json.JsonProperty("email")]
    public string? Email { get; set; }
    [Newtonsoft.Json.JsonProperty("email_verified")]
    public bool EmailConfirmed { get; set; }
    [Newtonsoft.Json.JsonProperty("phone_number")]
    public string? PhoneNumber { get; set; }
    [Newtonsoft.Json.JsonProperty("phone_number_verified")]
    public bool PhoneNumberConfirmed { get; set; }
    [Newtonsoft.Json.JsonProperty("family_name")]
    public string? FamilyName { get; set;}
    [Newtonsoft.Json.JsonProperty("given_name")]
    public string? GivenName { get; set; }
    [Newtonsoft.Json.JsonProperty("name")]
    public string? Name { get; set; }
    [Newtonsoft.Json.JsonProperty("idp")]
    public string? Idp { get; set; }
    [Newtonsoft.Json.JsonProperty("amr")]
    public List<string>? Amr { get; set; }
    [Newtonsoft.Json.JsonProperty("gender")]
    public string? Gender { get; set; }
    [Newtonsoft.Json.JsonProperty("birthdate")]
    public DateTime? Birthdate { get; set; }
    /// <summary>
    /// Picture is read as a Guid, not as a URL.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("picture")]
    public Guid? Picture { get; set; }
    /// <summary>
    /// The role key fills a sequence of strings.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("role")]
    public IEnumerable<string>? Roles { get; set; }
};
