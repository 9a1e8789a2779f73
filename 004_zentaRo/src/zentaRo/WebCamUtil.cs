using UnityEngine;

namespace zentaRo
{
    /// <summary>
    /// Picks the camera to open: the first device that matches the preferred facing and kind, else
    /// the first device, else null when there is none.
    /// </summary>
    public static class WebCamUtil
    {
        public class PreferSpec
        {
            public bool isFrontFacing;
            public WebCamKind kind;
        }

        public static string FindName(PreferSpec spec)
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            foreach (WebCamDevice device in devices)
            {
                if (device.isFrontFacing == spec.isFrontFacing && device.kind == spec.kind)
                {
                    return device.name;
                }
            }
            return devices.Length > 0 ? devices[0].name : null;
        }
    }
}
