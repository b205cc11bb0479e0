using System.Net.Http;
using System.Net.Http.Headers;

namespace PritaTia.Services;

/// <summary>
/// Gives the headers an HttpClient sends with every request.
/// </summary>
public sealed class RequestHeadersSource
{
    private readonly HttpClient client;

    private RequestHeadersSource(HttpClient client)
    {
        this.client = client;
    }

    public static explicit operator RequestHeadersSource(HttpClient client) => new RequestHeadersSource(client);

    public HttpRequestHeaders GetRequestHeaders() => HttpClientHeadersAccessor.GetDefaultRequestHeaders(client);
}

public static class MethodFactory
{
    public static HttpMethod GetPatchMethod() => HttpMethod.Patch;
}
