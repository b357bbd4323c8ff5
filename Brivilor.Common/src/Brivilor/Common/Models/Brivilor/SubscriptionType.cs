/*
 * Subscription levels with explicit values, Free being zero.
 */
namespace Brivilor.Common.Models.Brivilor
{
	public enum SubscriptionType
	{
		Free = 0, 
		Premium=1,
		Beta=2,
		Freemium=3
	}
}
