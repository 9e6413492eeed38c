// Stand-in for UnityEngine.WWW: the old download API, a yieldable wrapper around a GET UnityWebRequest.
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone => request.isDone;
        public float progress => request.downloadProgress;
        public override bool keepWaiting => !request.isDone;
        public string error => request.isDone && request.result != UnityWebRequest.Result.Success ? request.error : null;
        public byte[] bytes => request.isDone ? request.downloadHandler.data : new byte[0];
        public string text => request.isDone ? request.downloadHandler.text : "";

        public void Dispose() { request.Dispose(); }

        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(2, 2);
                if (request.isDone) result.LoadImage(request.downloadHandler.data);
                return result;
            }
        }
    }
}
