/*
 * Kinds of alert the UI can show, from a plain message to success.
 */
namespace Brivilor.Core.UI {
    public enum AlertMode {
        Message,
        Warning,
        Error,
        Success
    }
}
