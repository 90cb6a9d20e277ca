// Stand-in for Unity's UnityWebRequest: a real HTTP request sent by HttpClient on a background task (poll isDone).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient s_client = new HttpClient();

        private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        private volatile bool m_done;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return m_done; }
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value)
        {
            m_headers[name] = value;
        }

        /// <summary>
        /// Unlike Unity, which throws InvalidOperationException when a request that was already
        /// sent is sent again, this stub has no such check and starts another send each call.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null && uploadHandler.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
            }
            foreach (KeyValuePair<string, string> header in m_headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            Task.Run(() => Send(message));
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send(HttpRequestMessage message)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.SendAsync(message).ConfigureAwait(false))
                {
                    responseCode = (long)response.StatusCode;
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (downloadHandler != null)
                    {
                        downloadHandler.data = body;
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                responseCode = 0;
                error = "Cannot connect to destination host: " + e.Message;
            }
            finally
            {
                message.Dispose();
                // m_done is set on a thread-pool thread as soon as the exchange ends, so isDone
                // can turn true mid-frame, whereas Unity updates it from its own player loop.
                m_done = true;
            }
        }
    }
}
