// Stand-in for Unity's UnityEngine.Networking web request classes (engine stand-in, not the real engine):
// the request really goes out, through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>An HTTP request: method, url, headers, an optional body; the answer's body goes to downloadHandler.</summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient client = new HttpClient();
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string method { get; set; } = "GET";

        public string url { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>Starts sending; await the operation for the answer (any HTTP status; a failed connection throws).</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation(this, Task.Run(SendAsync));
        }

        private async Task SendAsync()
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data);
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                {
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
            byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            if (downloadHandler != null)
            {
                downloadHandler.data = body;
            }
        }

        /// <summary>The stand-in holds no native buffers: nothing to release.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A request being sent (await it with Cysharp.Threading.Tasks).</summary>
    public class UnityWebRequestAsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest, Task sending)
        {
            this.webRequest = webRequest;
            Sending = sending;
        }

        public UnityWebRequest webRequest { get; }

        internal Task Sending { get; }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    /// <summary>Sends these bytes as the request body.</summary>
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        /// <summary>The answer's body as UTF-8 text.</summary>
        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }
    }

    /// <summary>Keeps the answer's body in memory.</summary>
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
