/*
 * Returns the collection of headers that this client sends with every request.
 */
using System.Net.Http;
using System.Net.Http.Headers;

internal static class HttpClientHeadersAccessor
{
	public static HttpRequestHeaders GetDefaultRequestHeaders(HttpClient client)
	{
		return client.DefaultRequestHeaders;
	}
}
