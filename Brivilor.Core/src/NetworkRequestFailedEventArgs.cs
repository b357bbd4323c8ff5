using System.Net.Http;

namespace Brivilor.Core {
    /// <summary>
    /// Evènement 
    /// </summary>
    public delegate void NetworkRequestFailedEventHandler(HttpRequestMessage request, HttpResponseMessage response);
}
