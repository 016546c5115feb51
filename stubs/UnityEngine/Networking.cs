// Stand-in for the game engine's web requests (namespace UnityEngine.Networking). There is no network here: a
// request never touches the network; sending it completes at once with a connection error, as a machine
// without a connection would. Written from the scripts' calls.
using System;
using UnityEngine;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler : IDisposable
    {
        public byte[] data => Array.Empty<byte>();
        public string text => "";
        public bool isDone => true;
        public void Dispose() { }
    }
    public partial class DownloadHandlerBuffer : DownloadHandler { }
    public partial class UploadHandler : IDisposable { public void Dispose() { } }
    public partial class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { } }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>A request that fails without touching the network: after SendWebRequest it is done, with
    /// result ConnectionError, responseCode 0 and an error message.</summary>
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbHEAD = "HEAD";

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public float downloadProgress => isDone ? 1 : 0;
        public float uploadProgress => isDone ? 1 : 0;
        [Obsolete] public bool isNetworkError => result == Result.ConnectionError;
        [Obsolete] public bool isHttpError => result == Result.ProtocolError;
        public void SetRequestHeader(string name, string value) { }
        public string GetResponseHeader(string name) => null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isDone = true;
            result = Result.ConnectionError;
            error = "Cannot connect to destination host";
            responseCode = 0;
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true };
        }
        [Obsolete] public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        public void Abort() { isDone = true; result = Result.ConnectionError; error = "Request aborted"; }
        public void Dispose() { }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest(uri, kHttpVerbPOST);
        public static UnityWebRequest Put(string uri, string bodyData) => new UnityWebRequest(uri, kHttpVerbPUT);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
    }
}
