// Stand-in for Microsoft.Maui.Media.MediaPicker: taking or picking a photo returns the picture file the device names.
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Media;

public interface IMediaPicker
{
    bool IsCaptureSupported { get; }
    Task<FileResult?> CapturePhotoAsync();
    Task<FileResult?> PickPhotoAsync();
}

public static class MediaPicker
{
    static string? _photoPath;

    public static IMediaPicker Default { get; } = new MediaPickerImplementation();

    /// <summary>
    /// Hook for the device: the picture file the next capture or pick returns; null: the user
    /// cancels (null result).
    /// </summary>
    internal static void SetPhotoFile(string? path) => _photoPath = path;

    sealed class MediaPickerImplementation : IMediaPicker
    {
        public bool IsCaptureSupported => true;

        public Task<FileResult?> CapturePhotoAsync() => PickPhotoAsync();

        public Task<FileResult?> PickPhotoAsync() => Task.FromResult(_photoPath == null ? null : new FileResult(_photoPath));
    }
}
