// Stand-in for the engine's WWW (not the real library), written from the scripts that yield it:
// a real HTTP GET through one HttpClient (so the usual proxy settings apply), 10 s timeout.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWW : IDisposable {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task request;

        public string error { get; private set; }
        public string text { get; private set; } = "";
        public bool isDone => request.IsCompleted;

        public WWW(string url) {
            request = Get(url);
        }

        async Task Get(string url) {
            try {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false)) {
                    text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                error = e.Message;
            }
        }

        // The response is let go of once it is read, so nothing is left to free here.
        public void Dispose() { }

        // The engine waits for the request in real time before resuming a coroutine that yielded it.
        internal void Wait() => request.Wait();
    }
}
