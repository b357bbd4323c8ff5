/*
 * Models a user profile and its link rows to favourite addresses, categories, associations and a
 * profile feature. Newtonsoft.Json skips each member marked JsonIgnore, so a serialised profile
 * carries only Id, names, Birthday, FavoriteCategories, FamilyId and IsFamilyMod.
 */
using Newtonsoft.Json;

namespace Brivilor.Common.Models.Brivilor
{
	public class UserProfil
	{
		public Guid Id { get; set; }
		public String FirstName { get; set; }
		public String LastName { get; set; }
		public DateTime? Birthday { get; set; }

        [JsonIgnore]
		public List<UserProfileFavoriteAddresses> FavoriteAddresses { get; set; }

		[JsonIgnore]
		public List<Address> Address { get; set; }
        /// <summary>
        /// The only serialised list here, so its lowercase profileId and categoryId names reach the
        /// JSON as written unless a naming strategy is configured.
        /// </summary>
        public List<UserProfileFavoriteCategory> FavoriteCategories { get; set; }

        [JsonIgnore]
		public List<Categorie> Categories { get; set; }

		[JsonIgnore]
		public List<UserProfilFavoriteAssociation> FavoriteAssociations { get; set; }

		[JsonIgnore]
		public UserProfilProfileFeature ProfileFeatures { get; set; }

		public Guid? FamilyId { get; set; }
		public bool IsFamilyMod { get; set; }
	}

	/// <summary>
	/// Each link row pairs a profile id with a target id; this one also names the address and may
	/// hold it loaded.
	/// </summary>
	public class UserProfileFavoriteAddresses
	{
		public Guid profileId { get; set; }
		public string name { get; set; }
		public Guid addressId { get; set; }

		public Address address { get; set; }
	}

	public class UserProfileFavoriteCategory
	{
		public Guid profileId { get; set; }
		public Guid categoryId { get; set; }
	}

	public class UserProfilFavoriteAssociation
	{
        public Guid profileId { get; set; }
        public Guid associationId { get; set; }
	}

	public class UserProfilProfileFeature
	{
		public Guid profileId { get; set; }
		public Guid featureId { get; set; }
	}

}
