/*
 * Decides whether a TLS server certificate is accepted. A certificate with no policy errors passes
 * at once. One with errors passes only when the host is on a fixed list and the SHA-256 of its
 * SubjectPublicKeyInfo, as hex, is in the pinned set.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// Validazione del certificato del server con pinning della chiave pubblica
/// </summary>
internal static class CertificateValidator
{
    private const string AllowedHost1 = "<allowed-host-1>";
    private const string AllowedHost2 = "<allowed-host-2>";
    private const string AllowedHost3 = "<allowed-host-3>";
    private const string AllowedHost4 = "<allowed-host-4>";
    private const string PinnedKeyHash = "<pinned-public-key-hash>";

    private static readonly HashSet<string> PinnedKeyHashes;

    static CertificateValidator()
    {
        // The set ignores case, so a pinned hash matches the uppercase output of
        // Convert.ToHexString whether it is stored in upper or lower case.
        HashSet<string> hashes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        hashes.Add(PinnedKeyHash);
        PinnedKeyHashes = hashes;
    }

    public static bool ValidateServerCertificate(string host, X509Certificate certificate, SslPolicyErrors sslPolicyErrors)
    {
        if (sslPolicyErrors == SslPolicyErrors.None)
        {
            return true;
        }

        if (!IsAllowedHost(host))
        {
            return false;
        }

        if (certificate == null)
        {
            return false;
        }

        X509Certificate2 loadedCertificate = null;
        try
        {
            X509Certificate2 certificate2 = certificate as X509Certificate2;
            if (certificate2 == null)
            {
                // A certificate that is not already an X509Certificate2 is rebuilt from its raw
                // bytes. Only that copy is tracked for disposal, so the caller's object is left
                // alone.
                certificate2 = X509CertificateLoader.LoadCertificate(certificate.GetRawCertData());
                loadedCertificate = certificate2;
            }

            // Hashing the public key info rather than the whole certificate lets a reissued
            // certificate with the same key still match.
            string hash = Convert.ToHexString(SHA256.HashData(certificate2.PublicKey.ExportSubjectPublicKeyInfo()));
            return PinnedKeyHashes.Contains(hash);
        }
        catch
        {
            // Any failure while loading or hashing rejects the certificate instead of letting the
            // exception escape.
            return false;
        }
        finally
        {
            loadedCertificate?.Dispose();
        }
    }

    private static bool IsAllowedHost(string host)
    {
        // Only the first host is compared ignoring case. The others need an exact, case-sensitive
        // match, and a null host matches none.
        if (string.Equals(host, AllowedHost1, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (host == AllowedHost2)
        {
            return true;
        }

        if (host == AllowedHost3)
        {
            return true;
        }

        return host == AllowedHost4;
    }
}
