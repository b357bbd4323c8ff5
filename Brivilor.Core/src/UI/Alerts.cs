/*
 * Fixed integer tags naming alert kinds: result tags 1001 to 1010, and connection and full-profile
 * requirement tags 1021 and 1022.
 */
namespace Brivilor.Core.UI {
    public static class Alerts {
        public const int ALERT_TAG_SUCCESS = 1001;
        public const int ALERT_TAG_WARNING = 1002;
        public const int ALERT_TAG_ERROR = 1003;
        public const int ALERT_TAG_DEFAULT_ALERT = 1010;

        public const int ALERT_TAG_CONNEXION_REQUIRED = 1021;
        public const int ALERT_TAG_FULL_PROFIL_REQUIRED = 1022;

    }
}
