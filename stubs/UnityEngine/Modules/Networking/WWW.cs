// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET (System.Net.Http) whose result is read back; a coroutine can yield it until done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private readonly Task m_Request;
        private byte[] m_Bytes;
        private string m_Error;

        // Starts the request at once. A URL without a scheme is fetched over http, as Unity does.
        public WWW(string url)
        {
            m_Request = Fetch(url.Contains("://") ? url : "http://" + url);
        }

        public bool isDone => m_Request.IsCompleted;

        // Null on success; the failure's message otherwise (available once done).
        public string error => isDone ? m_Error : null;

        public byte[] bytes => isDone && m_Bytes != null ? m_Bytes : new byte[0];

        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        public override bool keepWaiting => !isDone;

        private async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(address).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }
    }
}
