/*
 * Answers the HTTP calls the tests make within the process. A route found by request path runs its
 * function, and a JSON string comes back with 200. A missing route or a null answer gives 400. The
 * routes are held in a concurrent dictionary.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Text;

namespace Brivilor.Tests;

/// <summary>
/// Answers REST calls in process: a path's answer is JSON, or null for a 400.
/// </summary>
public sealed class TestHttp : HttpMessageHandler
{
    /// <summary>
    /// Keyed by absolute path only, so the query string and the HTTP method play no part in
    /// choosing a route.
    /// </summary>
    public readonly ConcurrentDictionary<string, Func<HttpRequestMessage, string?>> Routes = new();

    /// <summary>
    /// Each read builds a new HttpClient on this same handler, so every client shares the same
    /// routes.
    /// </summary>
    public HttpClient Client => new(this) { BaseAddress = new Uri("http://brivilor.test") };

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // Buffers the request body so that a route function can still read it.
        if (request.Content != null) await request.Content.LoadIntoBufferAsync();
        return Routes.TryGetValue(request.RequestUri!.AbsolutePath, out var answer) && answer(request) is { } json
            ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") }
            : new HttpResponseMessage(HttpStatusCode.BadRequest);
    }
}
