/*
 * Pins the HTTPS server certificate on a handler. The handler's callback accepts a connection only
 * when normal TLS validation reported no errors and the certificate's SHA-256 hash matches
 * ExpectedThumbprint.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;

namespace PritaTia.Services
{
    public static class CertificateValidator
    {
        private const string ExpectedThumbprint = "REPLACE_WITH_ACTUAL_THUMBPRINT";

        public static void ApplyCertificatePinning(HttpClientHandler handler)
        {
            handler.ServerCertificateCustomValidationCallback = (request, cert, chain, errors) =>
            {
                // Let default validation pass first
                if (errors != System.Net.Security.SslPolicyErrors.None)
                {
                    // Any policy error (name mismatch, untrusted chain) rejects at once; pinning
                    // is an extra check on top of normal validation.
                    return false;
                }

                if (cert == null) return false;

                // Hex SHA-256 hash of the certificate; the comparison ignores case, so upper and
                // lower hex both match.
                var actualThumbprint = cert.GetCertHashString(System.Security.Cryptography.HashAlgorithmName.SHA256);
                
                // Compare fingerprints
                if (!string.Equals(actualThumbprint, ExpectedThumbprint, StringComparison.OrdinalIgnoreCase))
                {
                    System.Diagnostics.Debug.WriteLine($"[SECURITY WARNING] Certificate pinning failed! Expected: {ExpectedThumbprint}, Got: {actualThumbprint}");
                    return false;
                }

                return true;
            };
        }
    }
}
