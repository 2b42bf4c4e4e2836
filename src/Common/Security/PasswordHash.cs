/*
 * Makes a 16-byte random salt as 24 Base64 characters, and a PBKDF2-SHA256 hash with 10000 rounds
 * as 64 uppercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace Common.Security;

public static class PasswordHash
{
    public static string GenerateDynamicSalt()
    {
        return Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
    }

    public static string CreatePasswordHash(string password, string salt)
    {
        var hash = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt), 10000, HashAlgorithmName.SHA256, 32);

        return Convert.ToHexString(hash);
    }
}
