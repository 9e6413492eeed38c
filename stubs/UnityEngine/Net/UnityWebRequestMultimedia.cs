// Stand-in for UnityEngine.Networking.UnityWebRequestTexture and UnityWebRequestAssetBundle: GET requests with a texture or asset-bundle download handler.
namespace UnityEngine.Networking
{
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(true), null);
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle(uri, 0), null);
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle(uri, version, crc), null);
        }
    }
}
