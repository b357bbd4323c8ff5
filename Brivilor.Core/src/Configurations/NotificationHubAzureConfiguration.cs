/*
 * Adds a hub name and a listen connection string to the base URL settings.
 */
namespace Brivilor.Core.Configurations {
    public class NotificationHubAzureConfiguration:BaseWebappConfiguration {
        public string listenConnectionString { get; set; }
        public string NotificationHubName { get; set; }
    }
}
