// Stand-in for NativeGallery (the "Native Gallery for Android & iOS" Unity plugin, a device library
// that opens the phone's photo and video gallery). Device stand-in: there is no gallery here, so the
// picker is never busy and a pick ends at once as if the user had cancelled: the callback gets null.
// The plugin keeps its helpers in the namespace NativeGalleryNamespace, which the project imports
// (Lobby2.cs) without calling anything from it; the placeholder below only makes that namespace exist.
namespace NativeGalleryNamespace
{
    internal static class Placeholder
    {
    }
}

public static class NativeGallery
{
    public delegate void MediaPickCallback(string path);

    public static bool IsMediaPickerBusy()
    {
        return false;
    }

    // No gallery to pick from: calls back at once with null (a cancelled pick).
    public static void GetVideoFromGallery(MediaPickCallback callback, string title = "", string mime = "video/*")
    {
        if (callback != null)
        {
            callback(null);
        }
    }
}
