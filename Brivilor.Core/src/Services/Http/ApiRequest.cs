using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Refit;

namespace Brivilor.Core.Services.Http;

/// <summary>
/// Wraps a Refit response, or a locally built result, together with an optional message. Fields
/// that are not supplied stay null.
/// </summary>
public class ApiRequest<T> : IDisposable
{
    private bool disposed = false;
    T _content;
    HttpResponseHeaders _header;
    HttpContentHeaders _contentHeaders;
    bool _isSuccessStatusCode;
    string _reasonPhrase;
    HttpRequestMessage _requestMessage;
    HttpStatusCode _statusCode;
    Version _version;
    ApiException _error;

    string _message;

    /// <summary>
    /// For results with no HTTP response. The status defaults to 500 and success defaults to false.
    /// </summary>
    public ApiRequest(string message, bool IsSuccessStatusCode = false)
    {
        _content = default!;
        _header = null!;
        _contentHeaders = null!;
        _isSuccessStatusCode = IsSuccessStatusCode;
        _reasonPhrase = null!;
        _requestMessage = null!;
        _statusCode = HttpStatusCode.InternalServerError;
        _version = null!;
        _error = null!;
        _message = message;
    }
    /// <summary>
    /// Copies every field of the Refit response. Content and Error may be null, depending on the
    /// outcome.
    /// </summary>
    public ApiRequest(ApiResponse<T> response, string? message = null)
    {
        // No response at all (nothing was sent): a failed result, as for a result with no response.
        if (response == null)
        {
            _statusCode = HttpStatusCode.InternalServerError;
            _message = message;
            return;
        }
        _content = response.Content;
        _header = response.Headers;
        _contentHeaders = response.ContentHeaders;
        _isSuccessStatusCode = response.IsSuccessStatusCode;
        _reasonPhrase = response.ReasonPhrase!;
        _requestMessage = response.RequestMessage!;
        // Refit gives no status without a response (then 500, as for a result with no response),
        // and an error that is not an ApiException has no response to show.
        _statusCode = response.StatusCode ?? HttpStatusCode.InternalServerError;
        _version = response.Version!;
        _error = response.Error as ApiException;
        _message = message;
    }

    /// <summary>
    /// For a result built in code, with the status that goes with success (200) or failure (500).
    /// </summary>
    public ApiRequest(T Content, bool IsSuccessStatusCode)
        : this(Content, IsSuccessStatusCode, IsSuccessStatusCode ? HttpStatusCode.OK : HttpStatusCode.InternalServerError)
    {
    }

    /// <summary>
    /// For a result built in code. The headers, request, version and error stay null.
    /// </summary>
    public ApiRequest(T Content, bool IsSuccessStatusCode, HttpStatusCode StatusCode, string? message = null)
    {
        _content = Content;
        _header = null!;
        _contentHeaders = null!;
        _isSuccessStatusCode = IsSuccessStatusCode;
        _reasonPhrase = null!;
        _requestMessage = null!;
        _statusCode = StatusCode;
        _version = null!;
        _error = null!;
        _message = message;
    }

    public ApiRequest(T Content, HttpResponseHeaders Headers, HttpContentHeaders ContentHeaders, bool IsSuccessStatusCode, string ReasonPhrase, HttpRequestMessage RequestMessage, HttpStatusCode StatusCode, Version Version, ApiException Error, string? message = null)
    {
        _content = Content;
        _header = Headers;
        _contentHeaders = ContentHeaders;
        _isSuccessStatusCode = IsSuccessStatusCode;
        _reasonPhrase = ReasonPhrase;
        _requestMessage = RequestMessage;
        _statusCode = StatusCode;
        _version = Version;
        _error = Error;
        _message = message;
    }

    /// <summary>
    /// The individual content, independent of the raw response.
    /// </summary>
    public T Content { get => _content; }

    /// <summary>
    /// Headers return in the response
    /// </summary>
    public HttpResponseHeaders Headers { get => _header; }

    /// <summary>
    /// Associated content headers
    /// </summary>
    public HttpContentHeaders ContentHeaders { get => _contentHeaders; }

    /// <summary>
    /// True if the requested was successful, otherwise false.
    /// </summary>
    public bool IsSuccessStatusCode { get => _isSuccessStatusCode; }

    /// <summary>
    /// The server's response phrase.
    /// </summary>
    public string ReasonPhrase { get => _reasonPhrase; }

    /// <summary>
    /// The outgoing request message.
    /// </summary>
    public HttpRequestMessage RequestMessage { get => _requestMessage; }

    /// <summary>
    /// The server's response status code.
    /// </summary>
    public HttpStatusCode StatusCode { get => _statusCode; }

    /// <summary>
    /// The HTTP protocol version used by the request.
    /// </summary>
    public Version Version { get => _version; }

    /// <summary>
    /// If an error occoue, it will exist
    /// </summary>
    public ApiException? Error { get => _error; }


    public string? Message { get => _message; }

    /// <summary>
    /// Only marks the object as disposed. It holds no resources of its own to release.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (disposed || !disposing)
            return;
        disposed = true;
    }
}
