/*
 * Hashes the whole byte array with the given algorithm and returns the digest bytes.
 */
using System.Security.Cryptography;

internal static class HashComputer
{
	public static byte[] ComputeHashBytes(HashAlgorithm algorithm, byte[] data)
	{
		return algorithm.ComputeHash(data);
	}
}
