/*
 * Installs a callback on the handler, and for each HTTPS request the callback's return value alone
 * decides whether the server certificate is accepted.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

internal static class HttpHandlerCertValidationSetter
{
	public static void SetServerCertificateValidation(HttpClientHandler handler, Func<HttpRequestMessage, X509Certificate2, X509Chain, SslPolicyErrors, bool> callback)
	{
		handler.ServerCertificateCustomValidationCallback = callback;
	}
}
