/*
 * Signature matching SetClientCertificateOptions: a handler plus an option, with no result.
 */
using System.Net.Http;

public delegate void ClientCertificateOptionAssigner(HttpClientHandler handler, ClientCertificateOption option);
