/*
 * Subclass of HttpClient that adds nothing; each constructor passes its arguments straight to the
 * matching base constructor.
 */
using System; using System.Net.Http;

namespace Brivilor.Common.Services.Http
{
    public class CustomHttpClient : HttpClient
    {
        public CustomHttpClient() : base() { }

        public CustomHttpClient(HttpMessageHandler handler) : base(handler) { }

        public CustomHttpClient(HttpMessageHandler handler, bool disposeHandler) : base(handler, disposeHandler) { }
    }
}
