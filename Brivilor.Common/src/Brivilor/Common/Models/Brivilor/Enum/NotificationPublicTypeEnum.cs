/*
 * Declares notification kinds and audience kinds. In both enums the first member, None, has the
 * value 0, which is the enum's default value.
 */
namespace Brivilor.Common.Models.Brivilor.Enum
{
    public enum NotificationType
    {
        None,
        NewActivityByPartner,
        NewClassByPartner,
        NewArticleByPartner,
        NewEventByPartner,
        NewPartnerForActivity,
        NewFollower
    }

    public enum NotificationPublicType
    {
        None,
        Administrator,
        Follower,
        Adherent
    }
}
