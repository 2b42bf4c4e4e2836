/*
 * Returns the SHA-256 of a string's UTF-8 bytes as 64 uppercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace Common.Security;

public static class Hash
{
    public static string CreateSHA256(string value)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(value)));
    }
}
