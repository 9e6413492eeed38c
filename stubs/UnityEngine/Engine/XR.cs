// Stand-in for UnityEngine.XR: no XR device is present.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled;
        public static bool isDeviceActive => false;
    }
}
