/*
 * Decides whether a TLS server certificate is accepted. A certificate with no policy errors passes
 * at once. Otherwise the host must match a name built in IsTrustedHost, and the certificate's
 * public key, passed through ByteTransformer and turned into hex, must be in PinnedKeyHashes. The
 * static constructor fills that set before any validation runs, and any exception during the key
 * check rejects the certificate.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
internal static partial class CertificateValidation
{
	/// <summary>
	/// Set of hex strings, written once by the static constructor and only read afterwards.
	/// </summary>
	private static readonly HashSet<string> PinnedKeyHashes;

	public static bool ValidateServerCertificate(string host, X509Certificate certificate, SslPolicyErrors sslPolicyErrors)
	{
		if (sslPolicyErrors == SslPolicyErrors.None)
		{
			return true;
		}
		// Policy errors are tolerated only for the listed hosts, so any other host is rejected
		// here.
		if (!IsTrustedHost(host))
		{
			return false;
		}
		if (certificate == null)
		{
			return false;
		}
		// Set only when a new X509Certificate2 is built here, so the finally block refreshes that
		// one and never the caller's object.
		X509Certificate2 loadedCertificate = null;
		try
		{
			X509Certificate2 cert = certificate as X509Certificate2;
			if (cert == null)
			{
				cert = CertificateLoader.LoadCertificate(((ByteBufferSource)certificate).ReadBytes());
				loadedCertificate = cert;
			}
			// The key bytes go through ByteTransformer, then to hex, and that string is looked up
			// as it stands with the set's own comparer.
			string item = HexConverter.ToHexString(ByteTransformer.TransformBytes(((RawBytesSource)((PublicKeyProvider)cert).GetPublicKey()).ReadRawBytes()));
			return PinnedKeyHashes.Contains(item);
		}
		catch
		{
			return false;
		}
		finally
		{
			if (loadedCertificate != null)
			{
				((StateRefresher)loadedCertificate).RefreshState();
			}
		}
	}

	/// <summary>
	/// Checks the host against four names, each made by FormatMessage from a TextConverter value
	/// and an argument array, and returns true on the first match.
	/// </summary>
	private static bool IsTrustedHost(string host)
	{
		string firstHost = (string)(TextConverter)802;
		object[] values = new object[2];
		values[YKnKHWNGHQPlJedYzJfwylFmRBSl] = "";
		values[1] = 16090;
		Module1.FormatMessage(ref firstHost, values);
		// Only this first comparison ignores case, while the later three use ==, which is
		// case-sensitive.
		if (!string.Equals(host, firstHost, StringComparison.OrdinalIgnoreCase))
		{
			string secondHost = (string)(TextConverter)806;
			values = new object[5];
			values[0] = false;
			values[1] = (int)(XorParsedIntWrapper)"1943532639";
			values[2] = 6570;
			values[3] = 1989;
			values[4] = '\u1daf';
			Module1.FormatMessage(ref secondHost, values);
			if (!(host == secondHost))
			{
				string thirdHost = (string)(TextConverter)(int)(XorIntWrapper)810;
				values = new object[4];
				values[0] = (int)(XorCharPairWrapper)"䷳Һ";
				values[1] = 14938;
				values[2] = 1456;
				values[3] = false;
				Module1.FormatMessage(ref thirdHost, values);
				if (!(host == thirdHost))
				{
					string fourthHost = (string)(TextConverter)uROIPkmxnSZfkCKpmnyElYAkjam;
					values = new object[2];
					values[0] = 7201;
					values[1] = 10401;
					Module1.FormatMessage(ref fourthHost, values);
					return host == fourthHost;
				}
			}
		}
		return true;
	}

	static CertificateValidation()
	{
		// After construction the set holds exactly one entry.
		HashSet<string> pinnedKeyHashes = new HashSet<string>((IEqualityComparer<string>)OrdinalComparerProvider.GetOrdinalComparer());
		string pinnedKeyHash = (string)(TextConverter)821;
		object[] values = new object[2];
		values[0] = '\u14b6';
		values[1] = "֬ʶп·";
		Module1.FormatMessage(ref pinnedKeyHash, values);
		pinnedKeyHashes.Add(pinnedKeyHash);
		PinnedKeyHashes = pinnedKeyHashes;
	}
}
