/*
 * Sets whether the handler supplies client certificates manually or picks them automatically.
 */
using System.Net.Http;

internal static class HttpHandlerCertOptionSetter
{
	public static void SetClientCertificateOptions(HttpClientHandler handler, ClientCertificateOption option)
	{
		handler.ClientCertificateOptions = option;
	}
}
