/*
 * Address kinds; each value is a distinct power of two, so combinations stay distinguishable.
 */
namespace Brivilor.Common.Models.Brivilor.Enum
{
	public enum AddressTypeEnum
	{
		Contact = 1,
		Facturation = 2,
		Activite = 4,
		Cours = 8,
		Autre = 16,
		User = 32
	}

	
}
